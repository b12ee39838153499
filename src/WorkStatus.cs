/// <summary>
/// State of one work-book entry: Working while the contract runs, Completed once every shift is
/// done.
/// </summary>
public enum WorkStatus
{
    Working,
    Completed
}
