// Stands in for the point-of-sale host's plug-in API (Resto.Front.Api): the context the host hands
// to a plug-in, its notification streams, its operations and its licence check. Only the members
// BrateLin.Plugin calls, plus what an example host or a test needs to drive them.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Screens;

namespace Resto.Front.Api
{
    /// <summary>A plug-in; the host creates it by its parameterless constructor.</summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>What the host gives a running plug-in. The example host and the tests set these.</summary>
    public static class PluginContext
    {
        public static PluginLog Log { get; } = new PluginLog();
        public static INotificationService Notifications { get; set; } = new NotificationService();
        public static IOperationService Operations { get; set; } = new OperationService();
    }

    /// <summary>The host's plug-in log; here it writes to standard error.</summary>
    public sealed class PluginLog
    {
        public void Info(string message) { Write("INFO", message); }
        public void InfoFormat(string format, params object[] args) { Write("INFO", string.Format(format, args)); }
        public void Warn(string message) { Write("WARN", message); }
        public void Error(string message) { Write("ERROR", message); }
        public void Error(string message, Exception exception) { Write("ERROR", message + ": " + exception); }
        public void ErrorFormat(string format, params object[] args) { Write("ERROR", string.Format(format, args)); }

        private static void Write(string level, string message)
        {
            Console.Error.WriteLine("{0:HH:mm:ss.fff} {1} {2}", DateTime.Now, level, message);
        }
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
        IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; }
        IObservable<decimal> ChangeSumChanged { get; }
        IObservable<IScreen> ScreenChanged { get; }
    }

    /// <summary>The host's streams; whoever plays the host pushes into the public fields.</summary>
    public sealed class NotificationService : INotificationService
    {
        public readonly Notifier<EntityChangedEventArgs<IOrder>> OrderChanged = new Notifier<EntityChangedEventArgs<IOrder>>();
        public readonly Notifier<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged = new Notifier<EntityChangedEventArgs<IDeliveryOrder>>();
        public readonly Notifier<decimal> ChangeSumChanged = new Notifier<decimal>();
        public readonly Notifier<IScreen> ScreenChanged = new Notifier<IScreen>();

        IObservable<EntityChangedEventArgs<IOrder>> INotificationService.OrderChanged { get { return OrderChanged; } }
        IObservable<EntityChangedEventArgs<IDeliveryOrder>> INotificationService.DeliveryOrderChanged { get { return DeliveryOrderChanged; } }
        IObservable<decimal> INotificationService.ChangeSumChanged { get { return ChangeSumChanged; } }
        IObservable<IScreen> INotificationService.ScreenChanged { get { return ScreenChanged; } }
    }

    /// <summary>An observable stream: Push hands a value to every current subscriber.</summary>
    public sealed class Notifier<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (observers) observers.Add(observer);
            return new Subscription(() => { lock (observers) observers.Remove(observer); });
        }

        public void Push(T value)
        {
            IObserver<T>[] current;
            lock (observers) current = observers.ToArray();
            foreach (var observer in current)
                observer.OnNext(value);
        }

        private sealed class Subscription : IDisposable
        {
            private Action unsubscribe;
            public Subscription(Action unsubscribe) { this.unsubscribe = unsubscribe; }
            public void Dispose()
            {
                unsubscribe?.Invoke();
                unsubscribe = null;
            }
        }
    }

    public interface IOperationService
    {
        IRestaurant GetHostRestaurant();
        IReadOnlyList<IRestaurantSection> GetRestaurantSections();
        IReadOnlyList<IOrder> GetOrders(bool includeDeleted, bool includeClosed);
        IEntity TryGetParentByProduct(IProduct product);
        bool IsProductSellingRestricted(IProduct product);
    }

    /// <summary>Answers from the data the example host or the test put in.</summary>
    public sealed class OperationService : IOperationService
    {
        public IRestaurant Restaurant { get; set; }
        public List<IRestaurantSection> Sections { get; } = new List<IRestaurantSection>();
        public List<IOrder> Orders { get; } = new List<IOrder>();
        public Dictionary<IProduct, IEntity> Parents { get; } = new Dictionary<IProduct, IEntity>();
        public HashSet<IProduct> RestrictedProducts { get; } = new HashSet<IProduct>();

        public IRestaurant GetHostRestaurant() { return Restaurant; }
        public IReadOnlyList<IRestaurantSection> GetRestaurantSections() { return Sections.ToList(); }

        public IReadOnlyList<IOrder> GetOrders(bool includeDeleted, bool includeClosed)
        {
            return Orders.Where(o => (includeDeleted || o.Status != OrderStatus.Deleted)
                && (includeClosed || o.Status != OrderStatus.Closed)).ToList();
        }

        public IEntity TryGetParentByProduct(IProduct product)
        {
            IEntity parent;
            return Parents.TryGetValue(product, out parent) ? parent : null;
        }

        public bool IsProductSellingRestricted(IProduct product) { return RestrictedProducts.Contains(product); }
    }

    /// <summary>
    /// The host's licence check. No licence can be had here, so every module is refused.
    /// </summary>
    public static class Licensing
    {
        public static bool IsModuleLicensed(int moduleId)
        {
            return false;
        }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>The licence module a plug-in needs before the host creates it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId) { ModuleId = moduleId; }
        public int ModuleId { get; }
    }
}
