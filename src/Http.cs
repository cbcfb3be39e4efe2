/*
 * Builds signed requests to a game server and shows popup dialogs for network errors and messages.
 * FilterPostData and FilterPostDataOnly turn an "a=1&b=2" string into form fields, then add a
 * version tag and a "code" field: the MD5 hex of the global user id, the first two URL path
 * segments and the global client key. HttpClient.GetHtml signs a POST body the same way, sends it
 * with a blocking HttpWebRequest, and returns the body text or a fixed error JSON string. The
 * popup helpers instantiate prefabs from Resources under a given parent transform. ErrorPop and
 * ErrorTwoBtn keep their panel in the shared UIClass.ErrorPanle, which is the one panel
 * CloseErrorPop destroys.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

//***********************************************************
// 描    述：处理向服务器请求
//***********************************************************

public class Http : MonoBehaviour
{
	/// <summary>
	/// 过滤一下 POST 提交数据
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="postString">Post string.</param>
	public static WWW FilterPostData( string url, string postString = null )
    {
        // The form gets fields only when postString is non-null; otherwise the request is a plain
        // GET built from the URL alone.
        WWWForm newForm = new WWWForm();
        WWW www;
		if( postString != null )
		{
			SysFunctionClass.NORNETRO( "poststring : " + postString );
			// Each '&'-separated piece is split at every '=', and only the first two parts are
			// used. "a=b=c" adds field a with value b, and a piece with no '=' throws when index 1
			// is read.
			String[] str1 = postString.Split( '&' );
			foreach ( String str in str1 )
			{
				String[] str2 = str.Split( '=');
				newForm.AddField( str2[0], str2[1] );
			} 

			string urladdress = url.Substring( url.IndexOf( '/', "http://".Length ) + 1 );
			string[] _arr = urladdress.Split( '/' );

			// The four values are joined with no separator before hashing, so the server must
			// rebuild the same string to check "code".
			string newstr = Encrypt( PlayerClass.Global_UserId + _arr[0] + _arr[1] + PlayerClass.Global_ClientKey );

			newForm.AddField( "v", "v1.0.1" );
			newForm.AddField( "code", newstr );
			// Only this method adds the "t" timestamp field; FilterPostDataOnly leaves it out.
			newForm.AddField( "t", UnicodeChange.GetSystemTimestamp().ToString() );
			// The logged text joins the pieces with slashes and is not the actual form body.
			SysFunctionClass.TORVEFEN( "Http post : " + url + "/" + postString + "/v/v1.0.1" + "/code/" + newstr );
			
			// Passing a form makes WWW send a POST, and the request starts as soon as it is
			// constructed.
			www = new WWW( url, newForm );
        }
        else
        {
            www = new WWW( url );
        }
		return www;
    }
	/// <summary>
	/// 过滤一下 POST 提交数据,只返回参数
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="postString">Post string.</param>
	public static WWWForm FilterPostDataOnly( string url, string postString = null )
    {
        // Produces the same "v" and "code" fields as FilterPostData, without "t" and without
        // sending anything. A null postString returns an empty form.
        WWWForm newForm = new WWWForm();

		if( postString != null )
		{
			SysFunctionClass.NORNETRO( "poststring : " + postString );
			String[] str1 = postString.Split( '&' );
			foreach ( String str in str1 )
			{
				String[] str2 = str.Split( '=');
				newForm.AddField( str2[0], str2[1] );
			} 

			string urladdress = url.Substring( url.IndexOf( '/', "http://".Length ) + 1 );
			string[] _arr = urladdress.Split( '/' );

			string newstr = Encrypt( PlayerClass.Global_UserId + _arr[0] + _arr[1] + PlayerClass.Global_ClientKey );

			newForm.AddField( "v", "v1.0.1" );
			newForm.AddField( "code", newstr );
        }

		return newForm;
    }
	/// <summary>
	/// 对字符串进行MD5加密处理
	/// </summary>
	/// <returns>The encrypt.</returns>
	/// <param name="strPwd">String pwd.</param>
	public static string Encrypt( string strPwd )
    {
		// Byte ToString("x") gives one or two lowercase hex digits, and PadLeft keeps each byte at
		// two. For example, 0x0A gives "a", which becomes "0a", so a 16-byte hash yields 32
		// characters.
		MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
		byte[] byteOld = Encoding.UTF8.GetBytes( strPwd );
		byte[] byteNew = hashMD5.ComputeHash( byteOld );
		hashMD5.Clear();
		string strNew = string.Empty;
		
		for ( int i = 0; i < byteNew.Length; i++ )
        {
			strNew += byteNew[i].ToString( "x" ).PadLeft( 2, '0' );
		}
        return strNew;
	}

	//***************网络异常提示*************************begin
	/// <summary>
	/// 关闭网络异常弹出框
	/// </summary>
	public static void CloseErrorPop()
	{
		if ( UIClass.ErrorPanle != null )
		{
			Destroy( UIClass.ErrorPanle );
		}
	}
	/// <summary>
	/// 弹出网络异常框
	/// </summary>
	/// <returns>The pop.</returns>
	/// <param name="parent">Parent.</param>
	public static GameObject ErrorPop( Transform parent )
	{
		// Destroying the previous panel first keeps at most one network error panel referenced by
		// UIClass.ErrorPanle.
		CloseErrorPop();
		UIClass.ErrorPanle = Instantiate( Resources.Load("Prefabs/zhanghao/NewPrefab/error9" )) as GameObject;
		UIClass.ErrorPanle.transform.parent = parent;
		UIClass.ErrorPanle.transform.localPosition = new Vector3( 0, 0, -1000 );
		UIClass.ErrorPanle.transform.localScale = Vector3.one;
		return UIClass.ErrorPanle;
	}
	//***************网络异常提示***************************end

	/// <summary>
	/// 两个按钮
	/// </summary>
	/// <returns>The pop.</returns>
	/// <param name="parent">Parent.</param>
	public static HttpErrorTwoBtn ErrorTwoBtn( Transform parent, string content )
	{
		// Unlike ErrorPop, this overwrites UIClass.ErrorPanle without destroying an existing
		// panel. A later CloseErrorPop removes only this newest one.
		UIClass.ErrorPanle = Instantiate( Resources.Load("Prefabs/zhanghao/NewPrefab/HttpErrorTwoBtn" )) as GameObject;

		HttpErrorTwoBtn pop = UIClass.ErrorPanle.GetComponent<HttpErrorTwoBtn>();
		// The text is only stored here. HttpErrorTwoBtn.Start copies it into the label later, so
		// assigning it right after Instantiate still shows it.
		pop.content_text = content;

		UIClass.ErrorPanle.transform.parent = parent;
		UIClass.ErrorPanle.transform.localPosition = new Vector3( 0, 0, -1000 );
		UIClass.ErrorPanle.transform.localScale = Vector3.one;
		return pop;
	}

	/// <summary>
	/// 一个按钮提示框
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="tranP">Tran p.</param>
	/// <param name="type">Type.</param>
	public static void ShowPromptionPop( string content, Transform tranP, int type )
	{
		// This panel is not stored in UIClass.ErrorPanle, so CloseErrorPop never removes it. It
		// sits at z -1500, while the error panels use -1000.
		GameObject ErrorPanle = Instantiate( Resources.Load("Prefabs/nornetro/Common/SystemPopUp") ) as GameObject;

		ErrorPanle.transform.parent = tranP;
		ErrorPanle.transform.localScale = new Vector3( 1, 1, 1 );
		ErrorPanle.transform.localPosition = new Vector3( 0, 0, -1500 );
		
		UISystemPopUp pop = ErrorPanle.GetComponent<UISystemPopUp>();
		pop.Content.text = content;
		pop.ActionType = type;
		pop.ResetSingleType();
	}

	/// <summary>
	/// 信息提示框
	/// </summary>
	/// <returns>The message pop.</returns>
	/// <param name="content">Content.</param>
	/// <param name="tranP">Tran p.</param>
	public static GameObject ShowMsgPop( string content, Transform tranP )
	{
		// ShowMsgPop sets no ActionType and names the panel "PopInfo", so other code can look it
		// up by that name.
		GameObject ErrorPanle = Instantiate( Resources.Load("Prefabs/nornetro/Common/SystemPopUp") ) as GameObject;
		
		ErrorPanle.transform.parent = tranP;
		ErrorPanle.name = "PopInfo";
		ErrorPanle.transform.localScale = new Vector3( 1, 1, 1 );
		ErrorPanle.transform.localPosition = new Vector3( 0, 0, -1500 );

		UISystemPopUp pop = ErrorPanle.GetComponent<UISystemPopUp>();
		pop.Content.text = content;		
		pop.ResetSingleType();

		return ErrorPanle;
	}
	/// <summary>
	/// 两个按钮弹出框
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="tranP">Tran p.</param>
	/// <param name="type">Type.</param>
	public static void ShowDoublePop( string content, Transform tranP, int type )
	{
		GameObject ErrorPanle = Instantiate( Resources.Load("Prefabs/nornetro/Common/SystemPopUp") ) as GameObject;

		ErrorPanle.transform.parent = tranP;
		ErrorPanle.name = "PopInfo";
		ErrorPanle.transform.localScale = new Vector3( 1, 1, 1 );
		ErrorPanle.transform.localPosition = new Vector3( 0, 0, -1500 );
		
		// Unlike the other two SystemPopUp helpers, this one does not call ResetSingleType.
		UISystemPopUp pop = ErrorPanle.GetComponent<UISystemPopUp>();
		pop.Content.text = content;
		pop.ActionType = type;
	}

	/// <summary>
	/// 检查网络是否正常
	/// </summary>
	/// <returns>-1:no network,0:3g network 2: wifi</returns>
	public static int CheckNetworkState()
    {
		// -1 is the default and also covers NotReachable; the value 1 is never returned.
		int res = -1;
		switch( Application.internetReachability )
        {
			case NetworkReachability.NotReachable:
			break;
			
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				res = 2;
			break;
			
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				res = 0;
			break;
		}

		return res;
	}
}




public class HttpClient
{
    /// <summary>
    /// This counter is copied into ServicePointManager.DefaultConnectionLimit on each GetHtml call
    /// and then incremented. It is decremented on failure, so it rises by one for each successful
    /// call.
    /// </summary>
    private static int DefaultConnectionLimit = 1;
    private const string Accept = "*/*";
    private const string UserAgent = @"Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1; .NET CLR 2.0.50727; .NET CLR 3.0.04506.648; .NET CLR 3.5.21022)";
    private const string ContentType = "application/x-www-form-urlencoded";

    /// <summary>
    /// 获取远程HTML
    /// </summary>
    /// <param name="url">地址url</param>
    /// <param name="postString">POST数据</param>
    /// <param name="IsPost">启动POST传输</param>
    /// <param name="cookieContainer">Cookies集合</param>
    /// <param name="referer">Referer</param>
    /// <param name="encoding">编码</param>
    /// <returns>返回远程HTML</returns>
    public static string GetHtml(string url, string postString, bool IsPost, CookieContainer cookieContainer, string referer, System.Text.Encoding encoding)
    {
		// POST requests get the code and version appended to the body, while GET requests get
		// "/v/v1.0.1" appended to the URL instead. Because signing runs before the empty check
		// below, a POST with an empty postString becomes "&code=…&v=v1.0.1" and stays a POST.
		if( IsPost )
		{
			string _url = url.Substring( url.IndexOf( '/', "http://".Length ) + 1 );
			String[] _arr = _url.Split( '/' );
			
			string str = Encrypt( PlayerClass.Global_UserId + _arr[0] + _arr[1] + PlayerClass.Global_ClientKey );

			postString += "&code=" + str;
			postString += "&v=v1.0.1";

			SysFunctionClass.TORVEFEN( "postString______________" + postString );
		}
		else
		{
			url += "/v/v1.0.1";
		}

        string returnString = string.Empty;
        HttpWebRequest httpWRequest = null;
        HttpWebResponse httpWResponse = null;
        ServicePointManager.Expect100Continue = false;
        //DefaultConnectionLimit, 每次调用还增1，否则连续调用出错
        ServicePointManager.DefaultConnectionLimit = DefaultConnectionLimit;
        DefaultConnectionLimit++;
        if (string.IsNullOrEmpty(postString))
        {
            IsPost = false;
        }
        
		try
        {
			httpWRequest = (HttpWebRequest)WebRequest.Create(url);
            // Timeout is in milliseconds, so a server slower than six seconds ends in the catch
            // block.
            httpWRequest.Timeout = 6000;
            httpWRequest.Method = IsPost ? "POST" : "GET";
            //获取远程页面,获取传递的Cookies
            if (cookieContainer != null)
            {
                httpWRequest.CookieContainer = cookieContainer;
            }
            httpWRequest.AllowAutoRedirect = true;
            httpWRequest.ContentType = ContentType;
            httpWRequest.Accept = Accept;
            httpWRequest.UserAgent = UserAgent;
            if (!string.IsNullOrEmpty(referer))
            {
                httpWRequest.Referer = referer;
            }
            //POST数据
            if (IsPost)
            {
                byte[] bytePostString = System.Text.Encoding.UTF8.GetBytes(postString);
                httpWRequest.ContentLength = bytePostString.Length;
                Stream stemPostData = httpWRequest.GetRequestStream();
                stemPostData.Write(bytePostString, 0, bytePostString.Length);
                stemPostData.Close();
            }
            // HttpWebRequest throws WebException for non-success status codes, so those also
            // produce the error JSON rather than a body.
            httpWResponse = (HttpWebResponse)httpWRequest.GetResponse();
            Stream stream = httpWResponse.GetResponseStream();
            StreamReader streamReader = new StreamReader(stream, encoding);
            //读取远程页面内容
            returnString = streamReader.ReadToEnd();
            streamReader.Close();
            stream.Close();
            httpWRequest.Abort();
            //设置Cookies
            foreach (Cookie cookie in httpWResponse.Cookies)
            {
                // Response cookies are copied back into the caller's container. With a null
                // container and any response cookie, this throws and the already-read body is
                // replaced by the error JSON.
                cookieContainer.Add(cookie);
            }
            httpWResponse.Close();
            return returnString;
        }
		catch
        {
            DefaultConnectionLimit--;
            // Every failure, whether timeout, status, parsing or a null container, maps to this
            // one string, so callers cannot tell causes apart.
            return "{\"error\":9}";
        }
    }
    /// <summary>
    /// Overloads that take postString and a container send a POST, and those with only a container
    /// send a GET. Each uses UTF-8, and those without a referer argument use the URL itself as
    /// referer.
    /// </summary>
    public static string GetHtml(string url, string postString, CookieContainer cookieContainer,string referer)
    {
        return GetHtml(url, postString, true, cookieContainer,referer ,System.Text.Encoding.UTF8);
    }
    public static string GetHtml(string url,string postString, CookieContainer cookieContainer)
    {
        return GetHtml(url, postString, true, cookieContainer,url, System.Text.Encoding.UTF8);
    }
    public static string GetHtml(string url, CookieContainer cookieContainer,string referer)
    {
        return GetHtml(url, string.Empty, false, cookieContainer,referer, System.Text.Encoding.UTF8);
    }
    public static string GetHtml(string url, CookieContainer cookieContainer)
    {
        return GetHtml(url, string.Empty, false, cookieContainer, url, System.Text.Encoding.UTF8);
    }
    public static string GetHtml(string url)
    {
        // This URL-only overload passes IsPost true, so the signing step makes it a POST with only
        // code and v in the body.
        return GetHtml(url, string.Empty, true, null, url, System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// 获取远程文件流
    /// </summary>
    /// <param name="url">文件url</param>
    /// <param name="cookieContainer">cookies</param>
    /// <returns></returns>
    public static Stream GetStream(string url, CookieContainer cookieContainer)
    {
        // Returns the live response stream, which the caller must close to release the connection.
        // Returns null on any failure, after aborting the request and closing the response.
        HttpWebRequest HttpWReq = null;
        HttpWebResponse HttpWResp = null;
        try
        {
            HttpWReq = (HttpWebRequest)WebRequest.Create(url);
            HttpWReq.CookieContainer = cookieContainer;
            HttpWResp = (HttpWebResponse)HttpWReq.GetResponse();
            Stream s = HttpWResp.GetResponseStream();
            return s;
        }
        catch
        {
            if (HttpWReq != null)
            {
                HttpWReq.Abort();
            }
            if (HttpWResp != null)
            {
                HttpWResp.Close();
            }
            return null;
        }
    }
	/// <summary>
	/// 对字符串进行MD5加密处理
	/// </summary>
	/// <returns>The encrypt.</returns>
	/// <param name="strPwd">String pwd.</param>
	public static string Encrypt( string strPwd )
    {
		// Gives the same 32-character lowercase MD5 hex as Http.Encrypt and is used by GetHtml for
		// the "code" value.
		MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
		byte[] byteOld = Encoding.UTF8.GetBytes( strPwd );
		byte[] byteNew = hashMD5.ComputeHash( byteOld );
		hashMD5.Clear();
		string strNew = string.Empty;
		
		for ( int i = 0; i < byteNew.Length; i++ )
        {
			strNew += byteNew[i].ToString( "x" ).PadLeft( 2, '0' );
		}
        return strNew;
	}
}


/// <summary>
/// 弹出框 （带两个按钮）
/// </summary>
public class HttpErrorTwoBtn : MonoBehaviour 
{
	public GameObject btn_confirm;							// 确定
	public GameObject btn_cancel;							// 取消

	public UILabel label_content;							// 内容

	public string content_text;								// 内容

	/// <summary>
	/// The label is filled once at Start, so changes to content_text after that are not shown.
	/// </summary>
	void Start()
	{
		label_content.text = content_text;
	}
}
