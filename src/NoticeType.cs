/// <summary>
/// 公告的类型, CN_Manager.ShowNotice 传入的 int
/// </summary>
public enum NoticeType
{
    Random = -1
}
