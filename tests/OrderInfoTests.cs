/*
 * Checks how GameFacade.InitOrderInfo turns a server order record into an OrderInfo: Record fills
 * every key not given, so each case varies only the fields it tests, including flags, sex codes
 * and the carer id.
 */
using System.Linq;
using LitJson;
using Xunit;

namespace Tests
{
    public class OrderInfoTests
    {
        static readonly string[] Keys = { "is_nursingplan", "oid", "pname", "onumber", "gname", "people", "creattime", "validtime", "order_money",
            "is_over", "is_receipt", "is_cancel", "is_dispatch", "is_pay", "is_confirm", "is_evaluation", "residuedegree", "phone", "sex",
            "order_aid", "age", "service_time", "service_stoptime", "pay_type" };

        /// <summary>A server order record: every key present, flags 0, then the given values.</summary>
        static JsonData Record(string values)
        {
            var record = JsonMapper.ToObject(values);
            // Keys already present keep their values; a missing is_ flag gets "0" and any other
            // missing key gets "x".
            foreach (var key in Keys.Where(k => !record.ContainsKey(k))) record[key] = key.StartsWith("is_") ? "0" : "x";
            return record;
        }

        [Fact]
        public void A_server_order_record_becomes_an_OrderInfo()
        {
            var facade = new GameFacade();
            // Values come in mixed forms, numbers or strings, as the server record may send them.
            var order = facade.InitOrderInfo(Record("{\"oid\":7,\"is_pay\":\"0\",\"is_over\":1,\"is_cancel\":\"false\",\"sex\":\"1\",\"order_money\":\"180\"}"));
            Assert.Equal("7", order.Oid);
            Assert.False(order.IsOrderPay);
            Assert.True(order.IsOrderOver);
            Assert.True(order.IsOrderCancel);
            Assert.Equal("男", order.PatientSex);
            Assert.Equal("180", order.OrderMoney);
            Assert.Equal("女", facade.InitOrderInfo(Record("{\"sex\":\"2\"}")).PatientSex);
            // An order with no carer yet, parsed after one with a carer, has none.
            Assert.Equal("5", facade.InitOrderInfo(Record("{\"order_aid\":5}")).Attendant);
            Assert.Null(facade.InitOrderInfo(Record("{\"order_aid\":null}")).Attendant);
        }
    }
}
