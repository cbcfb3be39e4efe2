/// <summary>
/// Mail row of strings. Compared with MailInfoStruct, it adds receiver_id and names its count
/// bonus_amount rather than bonus_num.
/// </summary>
public struct StructPlayerMailList
{
	public string msg_id;
	public string msg_category_id;
	public string user_id;
	public string nickname;
	public string receiver_id;
	public string bonus_id_type;
	public string bonus_id;
	public string title;
	public string content;
	public string send_time;
	public string flag;
	public string bonus_amount;
}
