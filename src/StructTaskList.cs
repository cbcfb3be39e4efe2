/// <summary>
/// Task row in which every field is a string: the level_min and level_max pair, the date and time
/// start and end pairs, and before_task. Callers must parse these before comparing them.
/// </summary>
public struct StructTaskList
{
    public string task_id;
    public string type_id;
    public string sys_task_target_type;
    public string sys_task_target_value;
    public string before_task;
    public string task_repeat;
    public string level_min;
    public string level_max;
    public string date_start;
    public string date_end;
    public string time_start;
    public string time_end;
    public string task_name;
    public string task_description;
    public string bonus_type;
    public string bonus_id;
    public string bonus_amount;
    public string task_target_description;
}
