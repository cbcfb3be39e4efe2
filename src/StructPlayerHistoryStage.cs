/// <summary>
/// Stage history row in which stage_star and is_current_stage are strings.
/// </summary>
public struct StructPlayerHistoryStage
{
	public string stage_id;
	public string stage_star;
	public string top_score;
	public string is_current_stage;
}
