// Stands in for the point-of-sale host's data types (Resto.Front.Api.Data.*) other than orders:
// screens, products, the restaurant and its sections. Interfaces as the plug-in reads them, and
// plain data holders the example host and the tests fill in.
using System;
using System.Collections.Generic;
using System.Globalization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;

namespace Resto.Front.Api.Data.Common
{
    public class EntityChangedEventArgs<T>
    {
        public EntityChangedEventArgs(T entity) { Entity = entity; }
        public T Entity { get; }
    }

    /// <summary>Anything the plug-in only knows by its id (waiter, product group, guest of an item).</summary>
    public interface IEntity
    {
        Guid Id { get; }
    }

    public class Entity : IEntity
    {
        public Guid Id { get; set; }
    }
}

namespace Resto.Front.Api.Data.Screens
{
    public interface IScreen
    {
    }

    public interface IScreenWithOrder : IScreen
    {
        IOrder Order { get; }
    }

    public interface IOrderEditScreen : IScreenWithOrder
    {
    }

    public class ScreenData : IScreen
    {
    }

    public class ScreenWithOrderData : ScreenData, IScreenWithOrder
    {
        public IOrder Order { get; set; }
    }
}

namespace Resto.Front.Api.Data.Assortment
{
    public enum ProductType { Dish, Good, Modifier, Outer, Service }

    public interface IProduct
    {
        Guid Id { get; }
        string Name { get; }
        string FullName { get; }
        string Description { get; }
        decimal Price { get; }
        bool IsActive { get; }
        ProductType Type { get; }
    }

    /// <summary>Two products are equal when their ids are.</summary>
    public class ProductData : IProduct
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public bool IsActive { get; set; }
        public ProductType Type { get; set; }

        public override bool Equals(object obj) { return obj is IProduct other && other.Id == Id; }
        public override int GetHashCode() { return Id.GetHashCode(); }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface ICurrency
    {
        NumberFormatInfo FormatInfo { get; }
        decimal MinimumDenomination { get; }
        bool ShowFractionalPart { get; }
    }

    public interface IRestaurant
    {
        ICurrency Currency { get; }
    }

    public class CurrencyData : ICurrency
    {
        public NumberFormatInfo FormatInfo { get; set; }
        public decimal MinimumDenomination { get; set; }
        public bool ShowFractionalPart { get; set; }
    }

    public class RestaurantData : IRestaurant
    {
        public ICurrency Currency { get; set; }
    }
}

namespace Resto.Front.Api.Data.Organization.Sections
{
    public interface ITable
    {
        Guid Id { get; }
        int Number { get; }
    }

    public interface IRestaurantSection
    {
        Guid Id { get; }
        string Name { get; }
        IEnumerable<ITable> Tables { get; }
    }

    public class TableData : ITable
    {
        public Guid Id { get; set; }
        public int Number { get; set; }
    }

    public class RestaurantSectionData : IRestaurantSection
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<ITable> Tables { get; set; } = new List<ITable>();
    }
}
