/*
 * Puts a dress model on this object for an equipment id. The id is resolved to a model id, and the
 * asset is taken from the NetworkResources cache or downloaded and cached first. An instance is
 * then parented here, with a modelSkillController driving its Animator. An empty id removes the
 * dress and the controller instead.
 */
using UnityEngine;
using System.Collections;

public class UIprincessDress : MonoBehaviour
{

    public GameObject Dress;
    /// <summary>
    /// Write-only; each set replaces whatever dress was loaded before.
    /// </summary>
    public string DressId
    {
        set
        {
            if (value==string.Empty)
            {
                StopAllCoroutines();
                Destroy(Dress);
                Destroy(GetComponent<modelSkillController>());
            }
            else
            {
                updateDressID(value);
            }
        }
    }
    

    void updateDressID(string DressId)
    {
        SysFunctionClass.TORVEFEN("DressId  ++++  == " + DressId);
        string model_id = SysFunctionClass.GetEquipmentById(DressId).model_id;
        // Stopping coroutines first keeps an older load that is still downloading from attaching
        // its model after this one.
        StopAllCoroutines();

        if (Dress != null)
        {
            Destroy(Dress);
        }

        if (!NetworkRes.NetworkResources.GetInstance().Equipments.Contains(model_id))
        {
            StartCoroutine(loadequip(model_id, DressId));
        }
        else
        {
            upequip(model_id, DressId);
        }

    }

    void upequip(string model_id, string wid)
    {
        GameObject w_obj = NetworkRes.NetworkResources.GetInstance().GetEquipment(model_id, wid);
        GameObject won = Instantiate(w_obj) as GameObject;
        won.transform.parent = transform;
        won.transform.localScale = Vector3.one;
        won.transform.localEulerAngles = Vector3.zero;
        won.transform.localPosition = Vector3.zero;
        modelSkillController w_on;

        // An existing modelSkillController is reused, so repeated dress changes keep a single
        // controller and only swap its Animator.
        if (GetComponent<modelSkillController>() == null)
        {
            w_on = gameObject.AddComponent<modelSkillController>();
        }
        else
        {
            w_on = GetComponent<modelSkillController>();
        }
        w_on.myAm = won.GetComponent<Animator>();

        Dress = won;
    }

    private IEnumerator loadequip(string model_id, string wid)
    {
        SysFunctionClass.TORVEFEN("model_id  ++++  == " + model_id + "   " + PlayerClass.Global_Config_Assetboundle_Version_Equipment);
        WWW weapon_obj = NetworkRes.NetworkResources.GetInstance().LoadEquipment(model_id, PlayerClass.Global_Config_Assetboundle_Version_Equipment);
        yield return weapon_obj;

        NetworkRes.NetworkResources.GetInstance().PushEquipment(weapon_obj, model_id);

        upequip(model_id, wid);

    }
}
