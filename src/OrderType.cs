public enum OrderType
{
    /// <summary>
    /// Implicit values from 0; allorder is the default.
    /// </summary>
    allorder,//全部订单
    nursingorder,//护理订单
    confirmorder,//确认订单
    evaluationorder,//评价订单
    overorder,//完结订单
}
