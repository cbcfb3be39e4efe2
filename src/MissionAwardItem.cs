/*
 * Shows one mission reward. setInfo swaps in a new equipment or property icon under this item and
 * writes "+num" into the label. Mytype and Myid keep the reward's type and id so a press handler
 * can later open an info popup for it.
 */
using UnityEngine;

public class MissionAwardItem : MonoBehaviour {

    public GameObject Icon;

    public UILabel labelinfo;



    public string Mytype = "";
    public string Myid = "";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setInfo(string type, string id, string num) {
        // The old icon is destroyed first so repeated setInfo calls never stack icons.
        Destroy(Icon);

        Mytype = type;
        Myid = id;

        // Type "2" uses the equipment icon at half scale and needs id to parse as an integer.
        // Every other type uses the property icon at full scale, with id passed as text.
        if (type == "2")
        {
            GameObject go = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/equipicon")) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(0.5f, 0.5f, 1);

            equipIcon icon = go.GetComponent<equipIcon>();
            icon.equipmentID = int.Parse(id);

            Icon = go;

            labelinfo.text = "+" + num;
        }
        else
        {
            GameObject go = Instantiate(Resources.Load("Prefabs/zhanghao/NewPrefab/propertyIcon")) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            propertyIcon icon = go.GetComponent<propertyIcon>();
            icon.setID(id);

            Icon = go;

            labelinfo.text = "+" + num;

        }

    }
}
