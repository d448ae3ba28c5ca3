// Stand-in for Unity IAP (not the real package): the store lists the registered products that
// products.txt (beside it, copied to the output) names, with their title and price; every purchase
// is declined, unless a test has called StandInStore.ApproveNextPurchase (visible to the tests only).
// Restore hands back the non-consumables approved in this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Listener callbacks run here before Initialize returns, while Unity IAP reports
        /// initialization to the listener asynchronously, after the call has returned.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.Products);
            if (store.products.all.Length == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            }
            else
            {
                listener.OnInitialized(store, store);
            }
        }
    }

    /// <summary>
    /// The store: the registered products found in products.txt (lines "id;title;price").
    /// </summary>
    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static int approvals;
        static readonly HashSet<string> owned = new HashSet<string>();

        readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> registered)
        {
            this.listener = listener;
            string file = Path.Combine(AppContext.BaseDirectory, "Purchasing", "products.txt");
            var listed = File.ReadAllLines(file)
                .Where(l => l.Trim() != "" && !l.StartsWith("#"))
                .Select(l => l.Split(';'))
                .ToDictionary(f => f[0].Trim(), f => f);
            products = new ProductCollection
            {
                all = registered.Where(d => listed.ContainsKey(d.id)).Select(d => new Product
                {
                    definition = d,
                    metadata = new ProductMetadata { localizedTitle = listed[d.id][1].Trim(), localizedPriceString = listed[d.id][2].Trim() }
                }).ToArray()
            };
        }

        /// <summary>For tests only: the next purchase goes through instead of being declined.</summary>
        internal static void ApproveNextPurchase() { approvals++; }

        public void InitiatePurchase(Product product)
        {
            if (approvals == 0)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            approvals--;
            if (product.definition.type == ProductType.NonConsumable)
            {
                owned.Add(product.definition.id);
            }
            // The result of ProcessPurchase is ignored, so a purchase left Pending is never
            // delivered again, unlike Unity IAP, which keeps redelivering it until it is
            // confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in products.all.Where(p => owned.Contains(p.definition.id)))
            {
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            // The callback always gets true in this stub, while a restore on Apple's store can
            // report false.
            callback(true);
        }
    }
}
