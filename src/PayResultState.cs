/// <summary>
/// Payment outcome codes: Succeed is 0, Fail is -1 and Cancel is -2.
/// </summary>
public enum PayResultState 
{
    Succeed=0,
    Fail=-1,
    Cancel=-2
}
