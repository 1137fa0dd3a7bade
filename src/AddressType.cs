/// <summary>
/// Members are numbered implicitly from 0, so reordering changes stored values.
/// </summary>
internal enum AddressType
{
    Add,//新增地址
    Edit,//编辑地址
}
