/// <summary>
/// 功能：伪数据结构
/// </summary>
public class RoomData : Model_DataBase.DataBase
{
    /// <summary>
    /// AssignObject fills these by exact field name, so each Hashtable key must match one of them.
    /// </summary>
    public string RoomCode = string.Empty;
    public string PlayerType = string.Empty;
    public string PassWordRight = string.Empty;
}
