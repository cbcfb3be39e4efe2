/// <summary>
/// Mail record in which every field, bonus_num included, is a string.
/// </summary>
public struct MailInfoStruct
{
	public string user_id;
	public string nickname;
	public string msg_id;
	public string msg_category_id;
	public string bonus_id_type;
	public string bonus_id;
	public string title;
	public string content;
	public string send_time;
	public string flag;
    public string bonus_num;
}
