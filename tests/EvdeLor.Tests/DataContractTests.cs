using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using BRARATRO_Plugin.DataContract;
using Xunit;

namespace EvdeLor.Tests
{
    public class DataContractTests
    {
        [Fact]
        public void Order_SurvivesDataContractSerializerWithStatusNames()
        {
            var order = new Order { Id = "o1", Number = 7, Status = Order.EOrderStatus.PreBill, ResultSum = 12.5m };
            var item = new OrderItem { Name = "Soup", Quantity = 2, Status = OrderItem.ItemStatus.NotSent };
            order.Guests = new List<Guest> { new Guest { Name = "Guest 1", Items = new List<OrderItem> { item } } };

            var serializer = new DataContractSerializer(typeof(Order));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, order);
            string xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains(">PreBill<", xml);
            Assert.Contains(">NotSent<", xml);

            stream.Position = 0;
            var back = (Order)serializer.ReadObject(stream);
            Assert.Equal(7, back.Number);
            Assert.Equal(Order.EOrderStatus.PreBill, back.Status);
            Assert.Equal(12.5m, back.ResultSum);
            Assert.Equal("Soup", back.Guests[0].Items[0].Name);
            Assert.Equal(OrderItem.ItemStatus.NotSent, back.Guests[0].Items[0].Status);
        }
    }
}
