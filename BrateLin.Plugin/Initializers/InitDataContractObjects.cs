/*
 * Converts Front API orders, with their guests, combos, product and compound items, modifiers and
 * tables, into data-contract objects, and does the same for single catalog products.
 * GetCurrentOrder chooses an open order and passes it to GetDataContractOrderFromIOrder. That
 * method builds the guests first, attaches combos to their guests, spreads the remaining non-combo
 * items over the guests, and then recomputes the result sum when combos exist. Product items are
 * mapped through GetProduct and split dishes through the compound-item mappers, and both feed
 * their modifiers through the modifier mappers. The ExcludeVat setting changes both the order's
 * TaxSum and each product item's Cost.
 */
using BRARATRO_Plugin.DataContract;
using Resto.Front.Api;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrateLin.Plugin.Initializers
{
    /// <summary>
    /// Maps braratro Front API orders, products and tables into the WCF data-contract objects shown on
    /// the customer display. Every mapper catches its own exceptions and logs them, so the caller
    /// can get a partly filled object instead of an exception.
    /// </summary>
    public static class InitDataContractObjects
    {
        /// <summary>
        /// Returns null only for a null order. Otherwise it returns an Order even when a step
        /// throws, because the catch logs the error and falls through to the return with whatever
        /// fields were set before the failure.
        /// </summary>
        public static Order GetDataContractOrderFromIOrder(IOrder braratroOrder)
        {
            Order DataContractOrder = new Order();
            try
            {
                if (braratroOrder != null)
                {
                    DataContractOrder.Id = braratroOrder.Id.ToString();
                    DataContractOrder.Number = braratroOrder.Number;
                    // WaiterId stays unset for an order with no waiter.
                    if (braratroOrder.Waiter != null)
                        DataContractOrder.WaiterId = braratroOrder.Waiter.Id.ToString();
                    DataContractOrder.FullSum = braratroOrder.FullSum;
                    DataContractOrder.ResultSum = braratroOrder.ResultSum;
                    // With ExcludeVat, TaxSum is the VAT contained in each non-deleted product
                    // item's ResultSum: 20 percent on a ResultSum of 120 gives 20 * 120 / 120 =
                    // 20. Items without a tax percent, compound items and deleted items add
                    // nothing, and without ExcludeVat TaxSum is not set here.
                    if (BrateLin.Plugin.Properties.Settings.Default.ExcludeVat)
                        DataContractOrder.TaxSum = braratroOrder.Items.OfType<IOrderProductItem>().Where(a => a.TaxPercent.HasValue && !a.Deleted).Select(item => item.TaxPercent.Value * item.ResultSum / (100m + item.TaxPercent.Value)).Sum();
                    // Adds up every applied discount; an order with no discounts gets 0.
                    DataContractOrder.DiscountSum = braratroOrder.AppliedDiscounts.Sum(a => a.DiscountSum);
                    DataContractOrder.ProcessedPayment = braratroOrder.ProcessedPaymentsSum;
                    // CloseTime is copied only when the order has one; open orders leave it at its
                    // default.
                    if (braratroOrder.CloseTime != null)
                        DataContractOrder.CloseTime = Convert.ToDateTime(braratroOrder.CloseTime);
                    DataContractOrder.OpenTime = braratroOrder.OpenTime;

                    // Currency fields come from the host restaurant, not from the order. The table
                    // step that follows takes the first of the order's tables, and First throws on
                    // an order with no tables, after which the catch returns the object with only
                    // the fields above filled.
                    IRestaurant Restaurant = PluginContext.Operations.GetHostRestaurant();
                    DataContractOrder.CurrencySymbol = Restaurant.Currency.FormatInfo;
                    DataContractOrder.MinimumDenomination = Restaurant.Currency.MinimumDenomination;
                    DataContractOrder.ShowFractionalPart = Restaurant.Currency.ShowFractionalPart;

                    //table
                    DataContractOrder.Table = GetDataContractTableFromITable(braratroOrder.Tables.First());

                    //satus order
                    switch (braratroOrder.Status)
                    {
                        // Bill becomes PreBill and New becomes Progress; any status not listed
                        // leaves Status at its default value.
                        case OrderStatus.Closed:
                            DataContractOrder.Status = Order.EOrderStatus.Closed;
                            break;
                        case OrderStatus.Deleted:
                            DataContractOrder.Status = Order.EOrderStatus.Deleted;
                            break;
                        case OrderStatus.Bill:
                            DataContractOrder.Status = Order.EOrderStatus.PreBill;
                            break;
                        case OrderStatus.New:
                            DataContractOrder.Status = Order.EOrderStatus.Progress;
                            break;
                        default:
                            break;
                    }
                    // The item list is materialised once because the combo mapper searches it and
                    // the guest loop walks it again.
                    List<IOrderRootItem> allRootItems = braratroOrder.Items.ToList();
                    //guests
                    DataContractOrder.Guests = new List<Guest>();
                    // Guests are created first with empty lists so that combos and items below can
                    // be attached by comparing guest id strings.
                    foreach (var guest in braratroOrder.Guests)
                    {
                        Guest nGuest = new Guest();
                        nGuest.Id = guest.Id.ToString();
                        nGuest.Name = guest.Name;
                        nGuest.Items = new List<OrderItem>();
                        nGuest.Combos = new List<Combo>();
                        DataContractOrder.Guests.Add(nGuest);
                    }

                    //combos
                    List<Guid> itemsInCombo = new List<Guid>();
                    // Each combo goes to the first guest whose id matches its GuestId, and the ids
                    // of its root items are recorded so the item loop skips them. A combo with no
                    // matching guest is dropped, and its items are then shown as ordinary items.
                    if (braratroOrder.Combos != null)
                    {
                        foreach (var combo in braratroOrder.Combos)
                        {
                            foreach (var guest in DataContractOrder.Guests)
                            {
                                if (guest.Id == combo.GuestId.ToString())
                                {
                                    guest.Combos.Add(GetDataContractComboFromIOrderCombo(combo, allRootItems));
                                    itemsInCombo.AddRange(combo.OrderRootItemsByGroups.Select(a => a.Value));
                                    break;
                                }
                            }

                        }
                    }
                    // Running cost of all items shown outside combos, used below to rebuild the
                    // result sum when combos exist.
                    decimal totalOutsideCombos = 0;
                    //items
                    foreach (var item in allRootItems)
                    {
                        // Deleted root items never reach a guest, and items already shown inside a
                        // combo are not repeated.
                        if (!item.Deleted)
                        {
                            if (!itemsInCombo.Contains(item.Id))
                            {
                                foreach (var guest in DataContractOrder.Guests)
                                {
                                    // An item is attached only to the guest with the same id; an
                                    // item whose guest is not in the order's guest list is dropped
                                    // and its cost is not counted.
                                    if (guest.Id == item.Guest.Id.ToString())
                                    {
                                        if (item is IOrderProductItem)
                                        {
                                            // This cost already reflects ExcludeVat, because
                                            // GetProduct strips the tax when that setting is on.
                                            OrderItem nOrderItem = GetDataContractOrderItemFromIOrderItemProduct(item as IOrderProductItem);
                                            totalOutsideCombos += nOrderItem.Cost;
                                            guest.Items.Add(nOrderItem);
                                        }

                                        if (item is IOrderCompoundItem)
                                        {
                                            // A compound item yields up to two components, each
                                            // added with its own cost.
                                            var componentItems = GetDataContractOrderItemsFromIOrderCompoundItem(item as IOrderCompoundItem);
                                            totalOutsideCombos += componentItems.Sum(a => a.Cost);
                                            guest.Items.AddRange(componentItems);
                                        }

                                        break;
                                    }
                                }
                            }

                        }

                    }
                    // Guests without any items end up with Items set to null rather than an empty
                    // list; their Combos list stays even when it is empty.
                    foreach (var guest in DataContractOrder.Guests)
                    {
                        if (guest.Items.Count == 0)
                        {
                            guest.Items = null;
                        }
                    }

                    // With combos, the result sum is rebuilt as each combo's price times its
                    // amount, plus the cost of items outside combos. Example: one combo at 10 with
                    // amount 2 and outside items costing 15 gives 20 + 15 = 35.
                    if (braratroOrder.Combos != null && braratroOrder.Combos.Count > 0)
                    {
                        decimal totalSum = 0;

                        foreach (var combo in braratroOrder.Combos)
                        {
                            totalSum += combo.Price * combo.Amount;

                        }

                        totalSum += totalOutsideCombos;
                        //hack fix orders with combos
                        DataContractOrder.ResultSum = totalSum;
                    }

                    // The rebuilt sum is capped at the order's own result sum: with 35 computed
                    // and 30 reported by the order, 30 is kept. Without combos this compares the
                    // value copied earlier with itself and changes nothing.
                    if (braratroOrder.ResultSum < DataContractOrder.ResultSum)
                    {
                        DataContractOrder.ResultSum = braratroOrder.ResultSum;
                    }

                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the partly filled order is still returned.
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractOrderFromIOrder Error", ex);
            }
            return DataContractOrder;

        }

        /// <summary>
        /// Builds a combo from a header line and a list of member items. The header line carries
        /// the combo price as both price and cost, and each member is looked up by id among the
        /// order's root items.
        /// </summary>
        private static Combo GetDataContractComboFromIOrderCombo(IOrderCombo combo, List<IOrderRootItem> items)
        {
            Combo dataContractCombo = new Combo();
            dataContractCombo.ComboItem = new OrderItem
            {
                Name = combo.Name,
                Price = combo.Price,
                Cost = combo.Price,
                Quantity = combo.Amount
            };
            dataContractCombo.Items = new List<OrderItem>();

            foreach (var item in combo.OrderRootItemsByGroups)
            {
                // FirstOrDefault gives null when the id is not among the order's root items. Null
                // matches neither type test and reaches the last branch.
                var rootItem = items.FirstOrDefault(a => a.Id == item.Value);
                if (rootItem is IOrderProductItem)
                {
                    OrderItem nOrderItem = GetDataContractOrderItemFromIOrderItemProduct(rootItem as IOrderProductItem);
                    // Product members get cost 0, so their value is carried only by the combo
                    // header line.
                    nOrderItem.Cost = 0;
                    dataContractCombo.Items.Add(nOrderItem);

                }
                else if (rootItem is IOrderCompoundItem)
                {
                    // Compound members are added with the costs their components report.
                    dataContractCombo.Items.AddRange(GetDataContractOrderItemsFromIOrderCompoundItem(rootItem as IOrderCompoundItem));
                }
                else
                {
                    // GetType on a null item throws here. This method has no catch, so the
                    // exception reaches the order mapper's catch.
                    PluginContext.Log.ErrorFormat("Unknown type {0}", rootItem.GetType().Name);
                }



            }

            return dataContractCombo;
        }

        /// <summary>
        /// Maps a compound item to one OrderItem per component that is present, and the item's
        /// common modifiers go only onto the primary component. With neither component present the
        /// list is empty.
        /// </summary>
        private static List<OrderItem> GetDataContractOrderItemsFromIOrderCompoundItem(IOrderCompoundItem orderCompoundItem)
        {
            List<OrderItem> dataContractItems = new List<OrderItem>();

            if (orderCompoundItem.PrimaryComponent != null)
            {
                dataContractItems.Add(GetDataContractOrderItemFromIOrderCompoundItemComponent(orderCompoundItem.PrimaryComponent, orderCompoundItem.CommonModifiers.ToList()));
            }
            if (orderCompoundItem.SecondaryComponent != null)
            {
                dataContractItems.Add(GetDataContractOrderItemFromIOrderCompoundItemComponent(orderCompoundItem.SecondaryComponent));
            }

            return dataContractItems;
        }
        /// <summary>
        /// Quantity is always 1 for a component. Any modifiers passed in are listed before the
        /// component's own modifiers, and both are added without filtering.
        /// </summary>
        private static OrderItem GetDataContractOrderItemFromIOrderCompoundItemComponent(IOrderCompoundItemComponent braratroOrderItem, List<IOrderModifierItem> modifiers = null)
        {
            OrderItem DataContractOrderItem = new OrderItem();
            try
            {
                // With a null Product, the null-conditional leaves Id and Name null instead of
                // throwing.
                DataContractOrderItem.Id = braratroOrderItem.Product?.Id.ToString();
                DataContractOrderItem.Name = braratroOrderItem.Product?.Name;
                DataContractOrderItem.Quantity = 1;
                DataContractOrderItem.Cost = braratroOrderItem.Cost;
                DataContractOrderItem.Price = braratroOrderItem.Price;
                DataContractOrderItem.OrderedItemId = braratroOrderItem.Id.ToString();

                var appliedModifiers = braratroOrderItem.Modifiers;
                DataContractOrderItem.AppliedModifiers = new List<ItemModifiers>();

                if (modifiers != null)
                {
                    foreach (var ingredient in modifiers)
                    {
                        var modifierContract = GetDataContractItemModifierFromIOrderItemModifier(ingredient);
                        // GroupId is set only for modifiers that belong to a product group.
                        if (ingredient.ProductGroup != null)
                            modifierContract.GroupId = ingredient.ProductGroup.Id.ToString();
                        DataContractOrderItem.AppliedModifiers.Add(modifierContract);
                    }
                }
                if (appliedModifiers.Count != 0)
                {

                    foreach (var ingredient in appliedModifiers)
                    {

                        var modifierContract = GetDataContractItemModifierFromIOrderItemModifier(ingredient);
                        if (ingredient.ProductGroup != null)
                            modifierContract.GroupId = ingredient.ProductGroup.Id.ToString();
                        DataContractOrderItem.AppliedModifiers.Add(modifierContract);

                    }
                }


            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractOrderItemFromIOrderCompoundItemComponent Error", ex);
            }
            return DataContractOrderItem;
        }

        /// <summary>
        /// Passes straight through to GetProduct.
        /// </summary>
        private static OrderItem GetDataContractOrderItemFromIOrderItemProduct(IOrderProductItem braratroOrderItem)
        {
            return GetProduct(braratroOrderItem);
        }


        /// <summary>
        /// Maps one product item, including its status and a filtered modifier list. Failures are
        /// logged and the partly filled item is returned.
        /// </summary>
        private static OrderItem GetProduct(IOrderProductItem braratroOrderItem)
        {

            OrderItem DataContractOrderItem = new OrderItem();
            try
            {

                DataContractOrderItem.Id = braratroOrderItem.Product.Id.ToString();
                DataContractOrderItem.Name = braratroOrderItem.Product.Name;
                DataContractOrderItem.Quantity = braratroOrderItem.Amount;
                DataContractOrderItem.Cost = braratroOrderItem.ResultSum;
                DataContractOrderItem.Price = braratroOrderItem.Price;
                // When VAT is excluded, the displayed cost is the item's result sum without its tax
                // percent.
                if (BrateLin.Plugin.Properties.Settings.Default.ExcludeVat)
                {
                    // Example: a ResultSum of 120 at 20 percent gives 120 * 100 / 120 = 100. A
                    // missing tax percent counts as 0 and leaves the cost unchanged.
                    DataContractOrderItem.Cost = braratroOrderItem.ResultSum * 100.0m / (100.0m + (braratroOrderItem.TaxPercent ?? 0));
                }
                DataContractOrderItem.OrderedItemId = braratroOrderItem.Id.ToString();
                // The deleted flag is kept on the item, although the order mapper already leaves
                // deleted root items out of guest lists.
                DataContractOrderItem.ItemDeleted = braratroOrderItem.Deleted;
                if (braratroOrderItem.Comment != null)
                {
                    DataContractOrderItem.Comment = braratroOrderItem.Comment.Comment;
                }

                
                // Billed maps to Normal; any status not listed leaves Status at its default.
                switch (braratroOrderItem.Status)
                {
                    case OrderItemStatus.Billed:
                        DataContractOrderItem.Status = OrderItem.ItemStatus.Normal;
                        break;
                    case OrderItemStatus.NotPrinted:
                        DataContractOrderItem.Status = OrderItem.ItemStatus.NotPrinted;
                        break;
                    case OrderItemStatus.NotSent:
                        DataContractOrderItem.Status = OrderItem.ItemStatus.NotSent;
                        break;
                    case OrderItemStatus.Ready:
                        DataContractOrderItem.Status = OrderItem.ItemStatus.Ready;
                        break;
                    case OrderItemStatus.Deleted:
                        DataContractOrderItem.Status = OrderItem.ItemStatus.Deleted;
                        break;
                    default:
                        break;
                }

                var appliedModifiers = braratroOrderItem.AssignedModifiers;
                DataContractOrderItem.AppliedModifiers = new List<ItemModifiers>();

                // Selects applied modifiers that have a group and zero cost, and that match an
                // available group item by product, with that item's default amount and
                // HideIfDefaultAmount set. These are left out of the modifier list below.
                var hiddenDefaultModifiers = appliedModifiers.Where(v => v.ProductGroup != null && v.Cost == decimal.Zero
                    && braratroOrderItem.AvailableGroupModifiers.SelectMany(g => g.Items).Any(i => i.Product.Equals(v.Product) && i.DefaultAmount == v.Amount && i.HideIfDefaultAmount)).ToList();

                // Available group items with a positive default amount whose product is not among
                // the applied modifiers.
                var defaultModifiers = braratroOrderItem.AvailableGroupModifiers.SelectMany(g => g.Items).Where(i => i.DefaultAmount > 0 && !appliedModifiers.Any(p => p.Product.Equals(i.Product)));

                //got all child modifiers
                foreach (var modifier in defaultModifiers.ToList())
                {
                    // Of those items, only the ones flagged HideIfDefaultAmount are listed, with
                    // quantity 0 and the product's catalog price.
                    if (modifier.HideIfDefaultAmount)
                    {
                        var itemModifier = GetDataContractItemModifierFromIFixedChildModifier(modifier);
                        DataContractOrderItem.AppliedModifiers.Add(itemModifier);
                    }
                }

                foreach (var ingredient in appliedModifiers)
                {
                    // Skips, by id, the modifiers matched in the selection above.
                    if (hiddenDefaultModifiers.Find(v => v.Id == ingredient.Id) != null)
                        continue;

                    var modifierContract = GetDataContractItemModifierFromIOrderItemModifier(ingredient);
                    if (ingredient.ProductGroup != null)
                        modifierContract.GroupId = ingredient.ProductGroup.Id.ToString();
                    DataContractOrderItem.AppliedModifiers.Add(modifierContract);
                }




            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractOrderItemFromIOrderItemProduct Error", ex);
            }
            return DataContractOrderItem;
        }


        /// <summary>
        /// Deleted is read before the try, so the flag is kept even if reading the product fails.
        /// Price takes the modifier's Cost.
        /// </summary>
        private static ItemModifiers GetDataContractItemModifierFromIOrderItemModifier(IOrderModifierItem braratroOrderItemModifier)
        {

            ItemModifiers DataContractItemModifier = new ItemModifiers();
            DataContractItemModifier.ItemDeleted = braratroOrderItemModifier.Deleted;
            try
            {
                DataContractItemModifier.Description = braratroOrderItemModifier.Product.Description;
                DataContractItemModifier.Id = braratroOrderItemModifier.Product.Id.ToString();
                DataContractItemModifier.Name = braratroOrderItemModifier.Product.Name;
                DataContractItemModifier.Price = braratroOrderItemModifier.Cost;
                DataContractItemModifier.Quantity = braratroOrderItemModifier.Amount;
                DataContractItemModifier.IsActive = braratroOrderItemModifier.Product.IsActive;
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractItemModifierFromIOrderItemModifier Error", ex);

            }
            return DataContractItemModifier;

        }

        /// <summary>
        /// Builds a modifier entry for a default child modifier that was not applied, with quantity
        /// 0 and the product's own price.
        /// </summary>
        private static ItemModifiers GetDataContractItemModifierFromIFixedChildModifier(IFixedChildModifier braratroOrderItemModifier)
        {

            ItemModifiers DataContractItemModifier = new ItemModifiers();

            try
            {
                DataContractItemModifier.Description = braratroOrderItemModifier.Product.Description;
                DataContractItemModifier.Id = braratroOrderItemModifier.Product.Id.ToString();
                DataContractItemModifier.Name = braratroOrderItemModifier.Product.Name;
                DataContractItemModifier.Price = braratroOrderItemModifier.Product.Price;
                DataContractItemModifier.Quantity = 0;
                DataContractItemModifier.IsActive = braratroOrderItemModifier.Product.IsActive;
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractItemModifierFromIFixedChildModifier Error", ex);

            }
            return DataContractItemModifier;

        }
        

        /// <summary>
        /// Number, Id and the section list are read outside the try. A table number outside the
        /// Int16 range makes Convert.ToInt16 throw to the caller, whose catch then handles it.
        /// </summary>
        private static Table GetDataContractTableFromITable(ITable braratroITable)
        {
            Table nTable = new Table
            {
                Number = Convert.ToInt16(braratroITable.Number),
                Id = braratroITable.Id.ToString()
            };
            IReadOnlyList<IRestaurantSection> sections = PluginContext.Operations.GetRestaurantSections();
            try
            {
                foreach (IRestaurantSection section in sections)
                {
                    // The section is found by comparing id strings, and the loop stops at the
                    // first section that holds the table. A table in no section leaves SectionId
                    // and SectionName unset.
                    if (section.Tables.Any(table => table.Id.ToString() == nTable.Id))
                    {
                        nTable.SectionId = section.Id.ToString();
                        nTable.SectionName = section.Name;
                    }
                    if (!string.IsNullOrEmpty(nTable.SectionId))
                        break;
                }
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractTableFromITable Error", ex);
            }
            return nTable;
        }

        /// <summary>
        /// Maps one catalog product. A product without a parent gets an empty CategoryId, and on an
        /// exception the item is returned with the fields set before it.
        /// </summary>
        public static Item GetDataContractItemFromIProduct(ref IProduct braratroItem, IOperationService operationService)
        {
            Item DataContractItem = new Item();
            try
            {
                DataContractItem.Id = braratroItem.Id.ToString();
                DataContractItem.Name = braratroItem.Name;
                DataContractItem.IsActivated = braratroItem.IsActive;
                DataContractItem.FullName = braratroItem.FullName;
                DataContractItem.Price = braratroItem.Price;
                DataContractItem.Description = braratroItem.Description;
                DataContractItem.CategoryId = operationService.TryGetParentByProduct(braratroItem) == null ? "" : operationService.TryGetParentByProduct(braratroItem).Id.ToString();
                DataContractItem.IsRestricted = operationService.IsProductSellingRestricted(braratroItem);
                // A product type not listed leaves Type at its default.
                switch (braratroItem.Type)
                {
                    case ProductType.Dish:
                        DataContractItem.Type = Item.ItemType.Dish;
                        break;
                    case ProductType.Good:
                        DataContractItem.Type = Item.ItemType.Good;
                        break;
                    case ProductType.Modifier:
                        DataContractItem.Type = Item.ItemType.Modifier;
                        break;
                    case ProductType.Outer:
                        DataContractItem.Type = Item.ItemType.Outer;
                        break;
                    case ProductType.Service:
                        DataContractItem.Type = Item.ItemType.Service;
                        break;
                    default:
                        break;
                }
                DataContractItem.IsRestricted = operationService.IsProductSellingRestricted(braratroItem);
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("InitDataContractObjects : GetDataContractItemFromIProduct: Exception", ex);
            }

            return DataContractItem;
        }

        /// <summary>
        /// Picks the order shown for a device. The last open order is the fallback, and the first
        /// open order whose mapped MACAddress matches replaces it. With no open order the fallback
        /// is null, because the order mapper returns null for null input.
        /// </summary>
        public static Order GetCurrentOrder(string pMACAddress)
        {
            IReadOnlyList<IOrder> orders = PluginContext.Operations.GetOrders(false, false);
            Order DataContractOrder = GetDataContractOrderFromIOrder(orders.LastOrDefault(v => v.Status != OrderStatus.Closed && v.Status != OrderStatus.Deleted));

            // Open orders are mapped in full, in list order, until a match is found; the fallback
            // order is mapped a second time when the loop reaches it.
            foreach (var item in orders)
            {
                if (item.Status != OrderStatus.Closed && item.Status != OrderStatus.Deleted)
                {
                    Order order = GetDataContractOrderFromIOrder(item);
                    // The first open order whose MACAddress equals pMACAddress replaces the fallback.
                    if (order.MACAddress == pMACAddress)
                    {
                        DataContractOrder = order;
                        break;
                    }
                }
            }
            return DataContractOrder;
        }
    }

}
