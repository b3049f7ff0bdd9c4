/// <summary>
/// 公告界面的状态, OnClickBtn 用 flag++ 走到下一个, 所以顺序不能改
/// </summary>
public enum NoticeState
{
    NoticeInit,
    NoticeEnd,
    Gift,
    HW
}
