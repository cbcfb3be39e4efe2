using UnityEngine;

public class Share {

	[System.Runtime.InteropServices.DllImport ("__Internal" , EntryPoint = "_Share" )]
    private static extern void _Share(int type, string titile);
    /// <summary>  
    /// 分享到微信好友链接  
    /// </summary>  
    /// <param name="type">分享的类别</param>  
    /// <param name="titile">分享的标题</param>  
    public static void ShareToWX(int type, string titile)
    {
        // Every platform other than iPhone takes the Android path, and that needs an AndroidShare
        // Java class.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _Share(type, titile);
        }
        else 
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("AndroidShare");
            javaClass.CallStatic("Share", type, titile);                       
        }
    }
    /// <summary>
    /// 分享的类别
    /// </summary>
    public enum ShareType
    {
        /// <summary>
        /// 获得装备
        /// </summary>
        GetEquipment=1,//获得装备
        /// <summary>
        /// 击杀boss
        /// </summary>
        BeatBoss=2,
        /// <summary>
        /// 得到新伙伴
        /// </summary>
        GetNewRole=3,
        /// <summary>
        /// 成就
        /// </summary>
        Achievement=4,
        /// <summary>
        /// 打榜
        /// </summary>
        Grade=5,
        /// <summary>
        /// 邀请好友
        /// </summary>
        InviteFriend=6,

        VIPGrade=7
    }
}
