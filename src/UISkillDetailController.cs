/*
 * Shows a popup for an awarded role with its portrait, name, skill icon and skill name. A click
 * destroys the popup. Start places and scales it and wires the click, and SetAwardRolePromption
 * fills the fields from one role id.
 */
using UnityEngine;

public class UISkillDetailController : MonoBehaviour
{
    public UISprite RoleIcon = null;

    public UILabel RoleName = null;

    public UISprite SkillIcon = null;

    public UILabel SkillName = null;

    public UIEventListener EventHandle = null;

    void Start()
    {
        EventHandle.onClick = ClosButtonOnClick;

        // Start overrides any position the caller set, placing the popup at (0, -90, -1500) at 80%
        // scale.
        transform.localPosition = new Vector3(0f, -90f, - 1500f);
        transform.localScale = new Vector3(0.8f, 0.8f, 1f);
    }

    public void SetAwardRolePromption(string roleID)
    {
        // The same id names both sprites, so "1003" gives the portrait "1003_l" and the skill icon
        // "1003".
        RoleIcon.spriteName = roleID + "_l";
        RoleName.text = _getCurrentMemberCareen(roleID);

        SkillIcon.spriteName = roleID;
        // The role id doubles as the captain skill id, so it must parse as an int.
        int skillID = int.Parse(roleID);
        SkillName.text = TeamManagerClass.GetCaptainSkillDetail(skillID).SkillName;
    }

    private void ClosButtonOnClick(GameObject pt)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Maps ids "1001" through "1008" to role name entries 0 through 7, and any other id yields an
    /// empty string.
    /// </summary>
    private string _getCurrentMemberCareen(string id)
    {
        string career = string.Empty;
        switch (id)
        {
            case "1001":
                career = ChineseConfig.ChineseString_RoleName[0];
                break;

            case "1002":
                career = ChineseConfig.ChineseString_RoleName[1];
                break;

            case "1003":
                career = ChineseConfig.ChineseString_RoleName[2];
                break;

            case "1004":
                career = ChineseConfig.ChineseString_RoleName[3];
                break;

            case "1005":
                career = ChineseConfig.ChineseString_RoleName[4];
                break;

            case "1006":
                career = ChineseConfig.ChineseString_RoleName[5];
                break;

            case "1007":
                career = ChineseConfig.ChineseString_RoleName[6];
                break;

            case "1008":
                career = ChineseConfig.ChineseString_RoleName[7];
                break;
        }

        return career;
    }
}
