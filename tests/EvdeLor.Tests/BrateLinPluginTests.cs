/*
 * Runs the till plugin end to end against a fake till and a fake display. Every test first
 * installs a till with one section, "Hall", holding table 5, into the static PluginContext,
 * because each test replaces that shared state. DisplayEnd plays the display: each callback queues
 * what it receives, and Next waits for the next item. The first test listens over BasicHttp and
 * pushes screen and change-sum notifications through the plugin. The second connects as a duplex
 * NetTcp client, registers and asks for order information. The third calls the order mapping
 * directly to check statuses, combos, deleted items and VAT exclusion.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using BrateLin.Plugin;
using BrateLin.Plugin.Initializers;
using BRARATRO_Plugin.DataContract;
using IIKOCD_WCF;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Screens;
using Xunit;

namespace EvdeLor.Tests
{
    /// <summary>The display's end of both links: BasicHttp listener and duplex callback.</summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DisplayEnd : IIIKOFrontCallback
    {
        /// <summary>
        /// WCF's threads fill these queues, because the class uses ConcurrencyMode.Multiple and no
        /// synchronization context. Next drains them on the test thread, so BlockingCollection lets
        /// the test wait for items added elsewhere.
        /// </summary>
        public readonly BlockingCollection<Order> Orders = new BlockingCollection<Order>();
        public readonly BlockingCollection<decimal> ChangeSums = new BlockingCollection<decimal>();
        public readonly BlockingCollection<Order> Answers = new BlockingCollection<Order>();
        public void OrderUpdated(Order pMACAddress) { Orders.Add(pMACAddress); }
        public void ChangeSumUpdated(decimal pChangedSum) { ChangeSums.Add(pChangedSum); }
        public void ProductInformationCallback(Order pOrder) { Answers.Add(pOrder); }

        /// <summary>
        /// Takes items in arrival order. If nothing arrives within 20 seconds, the assertion fails
        /// the test with "nothing reached the display".
        /// </summary>
        public T Next<T>(BlockingCollection<T> from)
        {
            T value;
            Assert.True(from.TryTake(out value, TimeSpan.FromSeconds(20)), "nothing reached the display");
            return value;
        }
    }

    // Both tests use the fixed ports 8523 and 8524, so they run one after the other.
    [Collection("till links on localhost:8523/8524")]
    public class BrateLinPluginTests
    {
        /// <summary>
        /// Every item and every order use this one guest id, so the mapped order is expected to
        /// gather all items under the single guest "Anna".
        /// </summary>
        private static readonly Guid GuestId = Guid.NewGuid();
        private static readonly TableData Table5 = new TableData { Id = Guid.NewGuid(), Number = 5 };

        /// <summary>
        /// The currency uses invariant number formatting with a minimum denomination of 0.5. The
        /// till is also returned so a test can add orders to it.
        /// </summary>
        private static OperationService NewTill()
        {
            var till = new OperationService
            {
                Restaurant = new RestaurantData { Currency = new CurrencyData { FormatInfo = CultureInfo.InvariantCulture.NumberFormat, MinimumDenomination = 0.5m } }
            };
            till.Sections.Add(new RestaurantSectionData { Id = Guid.NewGuid(), Name = "Hall", Tables = new[] { Table5 } });
            PluginContext.Operations = till;
            return till;
        }

        /// <summary>
        /// Builds one unit whose Price equals its ResultSum, in NotSent status. Tests that need a
        /// discounted price overwrite Price afterwards.
        /// </summary>
        private static OrderProductItemData Item(string name, decimal resultSum, bool deleted = false)
        {
            return new OrderProductItemData
            {
                Id = Guid.NewGuid(), Guest = new Entity { Id = GuestId }, Deleted = deleted, Amount = 1, Price = resultSum, ResultSum = resultSum,
                Product = new ProductData { Id = Guid.NewGuid(), Name = name }, Status = OrderItemStatus.NotSent
            };
        }

        /// <summary>
        /// Every order is number 42, at the Bill stage, on table 5, with full sum 500 and result
        /// sum 450. The assertions check these numbers arrive unchanged unless the mapping is meant
        /// to change them.
        /// </summary>
        private static OrderData NewOrder(params IOrderRootItem[] items)
        {
            return new OrderData
            {
                Id = Guid.NewGuid(), Number = 42, FullSum = 500, ResultSum = 450, Status = OrderStatus.Bill, Tables = new[] { Table5 },
                Guests = new[] { new OrderGuestData { Id = GuestId, Name = "Anna" } }, Items = items
            };
        }

        [Fact]
        public void ScreenWithOrderAndChangeSum_ArePushedToTheDisplayOverBasicHttp()
        {
            NewTill();
            var notifications = new NotificationService();
            PluginContext.Notifications = notifications;
            var soup = Item("Soup", 450);
            soup.AssignedModifiers = new[] { new OrderModifierItemData { Id = Guid.NewGuid(), Amount = 1, Cost = 10, Product = new ProductData { Id = Guid.NewGuid(), Name = "Cream" } } };
            var display = new DisplayEnd();
            // The listener is opened before the plugin starts, so the push triggered below has an
            // endpoint to reach.
            var listener = new ServiceHost(display);
            listener.AddServiceEndpoint(typeof(IIIKOFrontCallback), new BasicHttpBinding(), "http://localhost:8523/order");
            listener.Open();
            try
            {
                // Disposing the plugin ends it inside the try block, so it stops before the
                // listener is closed in finally.
                using (new BRARATROPlugin())
                {
                    // Showing a screen with an order makes the plugin send it. The assertions
                    // expect OrderStatus.Bill to arrive as PreBill, and the section name "Hall" to
                    // be found from table 5.
                    notifications.ScreenChanged.Push(new ScreenWithOrderData { Order = NewOrder(soup) });
                    Order sent = display.Next(display.Orders);
                    Assert.Equal(42, sent.Number);
                    Assert.Equal(450m, sent.ResultSum);
                    Assert.Equal(500m, sent.FullSum);
                    Assert.Equal(Order.EOrderStatus.PreBill, sent.Status);
                    Assert.Equal("Hall", sent.Table.SectionName);
                    Assert.Equal("Anna", sent.Guests.Single().Name);
                    OrderItem item = sent.Guests.Single().Items.Single();
                    Assert.Equal("Soup", item.Name);
                    // The modifier is expected to travel inside its item, not as an item of its
                    // own.
                    Assert.Equal("Cream", item.AppliedModifiers.Single().Name);

                    notifications.ChangeSumChanged.Push(50.5m);
                    Assert.Equal(50.5m, display.Next(display.ChangeSums));
                }
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void DuplexService_AnswersAndNotifiesARegisteredDisplay()
        {
            // The till holds a single order with one "Tea" item, and that is the order the lookup
            // below is expected to answer with.
            NewTill().Orders.Add(NewOrder(Item("Tea", 450)));
            var notifications = new NotificationService();
            PluginContext.Notifications = notifications;
            using (new BRARATROPlugin())
            {
                var display = new DisplayEnd();
                // The DisplayEnd instance is the callback object, so answers and notifications
                // sent back over this channel land in its queues.
                var factory = new DuplexChannelFactory<IIIKOFrontNotification>(new InstanceContext(display),
                    new NetTcpBinding(SecurityMode.None), new EndpointAddress(FrontNotificationEndpoint.Address));
                try
                {
                    IIIKOFrontNotification front = factory.CreateChannel();
                    // Registration comes first, so the later screen and change-sum pushes are
                    // routed to this client's callback.
                    front.RegisterForOrderNotification("00-80-CA-28-99-3F");
                    front.GetOrderInformation("00-80-CA-28-99-3F");
                    // The answer arrives through ProductInformationCallback, not as a return value
                    // of GetOrderInformation.
                    Order sent = display.Next(display.Answers);
                    Assert.Equal(42, sent.Number);
                    Assert.Equal("Tea", sent.Guests.Single().Items.Single().Name);

                    // Orders and change sums reach the registered display through its callback.
                    notifications.ScreenChanged.Push(new ScreenWithOrderData { Order = NewOrder(Item("Soup", 450)) });
                    Assert.Equal("Soup", display.Next(display.Orders).Guests.Single().Items.Single().Name);
                    notifications.ChangeSumChanged.Push(50.5m);
                    Assert.Equal(50.5m, display.Next(display.ChangeSums));

                    // A failed order lookup (here: no operations service) is caught and logged where its
                    // result is read: thrown on the pool thread it would end the till's process (the test
                    // host alone swallows it). The stand-in's log writes to standard error.
                    var log = new System.IO.StringWriter();
                    var stderr = Console.Error;
                    Console.SetError(log);
                    try
                    {
                        PluginContext.Operations = null;
                        front.GetOrderInformation("00-80-CA-28-99-3F");
                        // The call returns before the failing lookup is logged, so the captured
                        // error text is polled for up to 20 seconds.
                        Assert.True(System.Threading.SpinWait.SpinUntil(() => log.ToString().Contains("TargetInvocationException"), TimeSpan.FromSeconds(20)));
                    }
                    finally
                    {
                        Console.SetError(stderr);
                    }
                }
                finally
                {
                    // Abort, unlike Close, neither waits on the channel nor throws when it is
                    // faulted.
                    factory.Abort();
                }
            }
        }

        [Fact]
        public void Mapping_StatusesCombosAndDeletedItems()
        {
            NewTill();
            // Each till status is mapped on an otherwise unchanged order and compared with the
            // display status it should become.
            var statuses = new Dictionary<OrderStatus, Order.EOrderStatus>
            {
                { OrderStatus.New, Order.EOrderStatus.Progress }, { OrderStatus.Bill, Order.EOrderStatus.PreBill },
                { OrderStatus.Closed, Order.EOrderStatus.Closed }, { OrderStatus.Deleted, Order.EOrderStatus.Deleted }
            };
            foreach (var status in statuses)
            {
                var order = NewOrder();
                order.Status = status.Key;
                Assert.Equal(status.Value, InitDataContractObjects.GetDataContractOrderFromIOrder(order).Status);
            }

            // A combo of 300 x 2 holding the burger, plus loose fries costing 150: 750, capped at the till's sum.
            var burger = Item("Burger", 280);
            // The combo's single group entry points at the burger's id. The burger is therefore
            // expected inside the combo, not among the guest's loose items.
            var combo = new OrderComboData { GuestId = GuestId, Name = "Menu", Price = 300, Amount = 2, OrderRootItemsByGroups = new Dictionary<Guid, Guid> { { Guid.NewGuid(), burger.Id } } };
            var withCombo = NewOrder(burger, Item("Fries", 150), Item("Cola", 90, deleted: true));
            withCombo.Combos = new[] { combo };
            // The items add up to 300 × 2 + 150 = 750, and the deleted 90 for Cola is left out.
            // Against a till sum of 800, the mapped sum is expected to be 750.
            withCombo.ResultSum = 800;
            Order mapped = InitDataContractObjects.GetDataContractOrderFromIOrder(withCombo);
            Assert.Equal(750m, mapped.ResultSum);
            Guest guest = mapped.Guests.Single();
            Assert.Equal(new[] { "Fries" }, guest.Items.Select(i => i.Name));
            Assert.Equal("Menu", guest.Combos.Single().ComboItem.Name);
            // The burger inside the combo is expected at cost 0, because the combo's 300 × 2
            // carries its money.
            Assert.Equal(0m, guest.Combos.Single().Items.Single().Cost);

            // Now the till's 700 is below the items' 750, so 700 is expected.
            withCombo.ResultSum = 700;
            Assert.Equal(700m, InitDataContractObjects.GetDataContractOrderFromIOrder(withCombo).ResultSum);

            // VAT excluded: a 10% item discounted from 120 to 110 costs 100 net; a deleted item's tax is not summed.
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(BRARATROPlugin).Assembly
                .GetType("BrateLin.Plugin.Properties.Settings").GetProperty("Default").GetValue(null);
            // The setting is reached by reflection on the plugin assembly's Settings.Default. It
            // is reset in finally because every later mapping reads it.
            settings["ExcludeVat"] = true;
            try
            {
                var steak = Item("Steak", 110);
                steak.Price = 120;
                steak.TaxPercent = 10;
                var wine = Item("Wine", 55, deleted: true);
                wine.TaxPercent = 10;
                Order net = InitDataContractObjects.GetDataContractOrderFromIOrder(NewOrder(steak, wine));
                Assert.Equal(100m, net.Guests.Single().Items.Single().Cost);
                // Only the steak's 110 − 100 = 10 counts. The deleted wine's 55 − 50 = 5 would
                // have made the sum 15.
                Assert.Equal(10m, net.TaxSum);
            }
            finally
            {
                settings["ExcludeVat"] = false;
            }
        }
    }
}
