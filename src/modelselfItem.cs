/*
 * Attaches weapon models to one or two weapon slots when weaponid is set. The id is resolved to an
 * equipment model, which is taken from the NetworkResources cache or downloaded and cached first.
 * An instance then replaces each slot's current weapon. An id of "0" selects a default weapon
 * built from roleid.
 */
using UnityEngine;
using System.Collections;

public class modelselfItem : MonoBehaviour
{
    public GameObject myWeapon;
    public Transform weaponParent;
    public GameObject myWeapon2;
    public Transform weaponParent2;

    private string myWeaponId;

    public string weaponid
    {
        get { return myWeaponId; }
        // Setting weaponid starts loading at once, so roleid must already be set when the id is
        // "0".
        set { initMyweapon(value); }
    }

    private Vector3 Pscale;
    private Vector3 Pscale2;

    public string roleid;

    private void initMyweapon(string wid)
    {
        if (weaponParent != null)
        {
            Pscale = weaponParent.localScale;
        }
        if (weaponParent2 != null)
        {
            Pscale2 = weaponParent2.localScale;
        }

        if (wid != "0")
        {
            string model_id = SysFunctionClass.GetEquipmentById(wid).model_id;
            if (!NetworkRes.NetworkResources.GetInstance().Equipments.Contains(model_id))
            {
                StartCoroutine(loadequip(model_id, wid));
            }
            else
            {
                upequip(model_id, wid);
            }
        }
        else
        {
            // The default ids come from the last character of roleid; for example, a roleid ending
            // in "5" gives model "501" and weapon "35001".
            wid = "3{0}001";
            string model_id_s = "{0}01";
            string model_id = string.Format(model_id_s, roleid.Substring(roleid.Length - 1));
            string wid2 = string.Format(wid, roleid.Substring(roleid.Length - 1));

            if (!NetworkRes.NetworkResources.GetInstance().Equipments.Contains(model_id))
            {
                StartCoroutine(loadequip(model_id, wid2));
            }
            else
            {
                upequip(model_id, wid2);
            }
        }


    }

    private void upequip(string model_id, string wid)
    {
        // Only slots that currently hold a weapon object are refilled; a slot whose weapon field
        // is null stays empty. Each slot gets its own instance, placed at the identity local
        // transform under its parent.
        if (myWeapon != null)
        {
            Destroy(myWeapon);
            GameObject w_obj = NetworkRes.NetworkResources.GetInstance().GetEquipment(model_id, wid);
            GameObject w_o = Instantiate(w_obj) as GameObject;
            w_o.transform.parent = weaponParent;
            w_o.transform.localScale = Vector3.one;
            w_o.transform.localEulerAngles = Vector3.zero;
            w_o.transform.localPosition = Vector3.zero;
            myWeapon = w_o;
        }

        if (myWeapon2 != null)
        {
            Destroy(myWeapon2);
            GameObject w_obj2 = NetworkRes.NetworkResources.GetInstance().GetEquipment(model_id, wid);
            GameObject won2 = Instantiate(w_obj2) as GameObject;
            won2.transform.parent = weaponParent2;
            won2.transform.localScale = Vector3.one;
            won2.transform.localEulerAngles = Vector3.zero;
            won2.transform.localPosition = Vector3.zero;
            myWeapon2 = won2;
        }
    }

    private IEnumerator loadequip(string model_id, string wid)
    {
        WWW weapon_obj = NetworkRes.NetworkResources.GetInstance().LoadEquipment(model_id, PlayerClass.Global_Config_Assetboundle_Version_Equipment);
        yield return weapon_obj;

        NetworkRes.NetworkResources.GetInstance().PushEquipment(weapon_obj, model_id);

        upequip(model_id, wid);
    }
}
