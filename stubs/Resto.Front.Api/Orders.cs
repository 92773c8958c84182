// Stands in for the point-of-sale host's order types (Resto.Front.Api.Data.Orders): orders, their
// items, modifiers, guests and combos. Interfaces as the plug-in reads them, and plain data holders
// the example host and the tests fill in.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Organization.Sections;

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus { New, Bill, Closed, Deleted }

    public enum OrderItemStatus { Billed, NotPrinted, NotSent, Ready, Deleted }

    public interface IOrder
    {
        Guid Id { get; }
        int Number { get; }
        IEntity Waiter { get; }
        decimal FullSum { get; }
        decimal ResultSum { get; }
        decimal ProcessedPaymentsSum { get; }
        DateTime OpenTime { get; }
        DateTime? CloseTime { get; }
        OrderStatus Status { get; }
        IEnumerable<IOrderRootItem> Items { get; }
        IEnumerable<IDiscountItem> AppliedDiscounts { get; }
        IEnumerable<ITable> Tables { get; }
        IEnumerable<IOrderGuest> Guests { get; }
        IReadOnlyList<IOrderCombo> Combos { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
    }

    public interface IDiscountItem
    {
        decimal DiscountSum { get; }
    }

    public interface IOrderGuest : IEntity
    {
        string Name { get; }
    }

    public interface IOrderRootItem
    {
        Guid Id { get; }
        bool Deleted { get; }
        IEntity Guest { get; }
    }

    public interface IOrderItemComment
    {
        string Comment { get; }
    }

    public interface IOrderProductItem : IOrderRootItem
    {
        IProduct Product { get; }
        decimal Amount { get; }
        decimal Price { get; }
        decimal ResultSum { get; }
        decimal? TaxPercent { get; }
        IOrderItemComment Comment { get; }
        OrderItemStatus Status { get; }
        IEnumerable<IOrderModifierItem> AssignedModifiers { get; }
        IEnumerable<IGroupModifier> AvailableGroupModifiers { get; }
    }

    public interface IOrderCompoundItem : IOrderRootItem
    {
        IOrderCompoundItemComponent PrimaryComponent { get; }
        IOrderCompoundItemComponent SecondaryComponent { get; }
        IEnumerable<IOrderModifierItem> CommonModifiers { get; }
    }

    public interface IOrderCompoundItemComponent
    {
        Guid Id { get; }
        IProduct Product { get; }
        decimal Cost { get; }
        decimal Price { get; }
        IReadOnlyList<IOrderModifierItem> Modifiers { get; }
    }

    public interface IOrderModifierItem
    {
        Guid Id { get; }
        IProduct Product { get; }
        IEntity ProductGroup { get; }
        decimal Amount { get; }
        decimal Cost { get; }
        bool Deleted { get; }
    }

    public interface IGroupModifier
    {
        IEnumerable<IFixedChildModifier> Items { get; }
    }

    public interface IFixedChildModifier
    {
        IProduct Product { get; }
        int DefaultAmount { get; }
        bool HideIfDefaultAmount { get; }
    }

    public interface IOrderCombo
    {
        Guid GuestId { get; }
        string Name { get; }
        decimal Price { get; }
        int Amount { get; }
        /// <summary>Combo group id -> id of the root item that fills it.</summary>
        IReadOnlyDictionary<Guid, Guid> OrderRootItemsByGroups { get; }
    }

    /// <summary>A snapshot of an order; two snapshots of one order are equal when their ids are.</summary>
    public class OrderData : IOrder
    {
        public Guid Id { get; set; }
        public int Number { get; set; }
        public IEntity Waiter { get; set; }
        public decimal FullSum { get; set; }
        public decimal ResultSum { get; set; }
        public decimal ProcessedPaymentsSum { get; set; }
        public DateTime OpenTime { get; set; }
        public DateTime? CloseTime { get; set; }
        public OrderStatus Status { get; set; }
        public IEnumerable<IOrderRootItem> Items { get; set; } = new List<IOrderRootItem>();
        public IEnumerable<IDiscountItem> AppliedDiscounts { get; set; } = new List<IDiscountItem>();
        public IEnumerable<ITable> Tables { get; set; } = new List<ITable>();
        public IEnumerable<IOrderGuest> Guests { get; set; } = new List<IOrderGuest>();
        public IReadOnlyList<IOrderCombo> Combos { get; set; } = new List<IOrderCombo>();

        public override bool Equals(object obj) { return obj is IOrder other && other.Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
    }

    public class OrderGuestData : IOrderGuest
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class OrderProductItemData : IOrderProductItem
    {
        public Guid Id { get; set; }
        public bool Deleted { get; set; }
        public IEntity Guest { get; set; }
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal ResultSum { get; set; }
        public decimal? TaxPercent { get; set; }
        public IOrderItemComment Comment { get; set; }
        public OrderItemStatus Status { get; set; }
        public IEnumerable<IOrderModifierItem> AssignedModifiers { get; set; } = new List<IOrderModifierItem>();
        public IEnumerable<IGroupModifier> AvailableGroupModifiers { get; set; } = new List<IGroupModifier>();
    }

    public class OrderModifierItemData : IOrderModifierItem
    {
        public Guid Id { get; set; }
        public IProduct Product { get; set; }
        public IEntity ProductGroup { get; set; }
        public decimal Amount { get; set; }
        public decimal Cost { get; set; }
        public bool Deleted { get; set; }
    }

    public class OrderComboData : IOrderCombo
    {
        public Guid GuestId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public int Amount { get; set; }
        public IReadOnlyDictionary<Guid, Guid> OrderRootItemsByGroups { get; set; } = new Dictionary<Guid, Guid>();
    }
}
