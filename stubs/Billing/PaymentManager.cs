// Stand-in for IOS Native's StoreKit payment manager. It holds the products the scene's store
// settings list (the host calls AddProduct), loads them on a later frame, and never takes payment.
// Answers come on a later frame through the static events, whose
// handlers EngineHost.onReset drops together with the loaded state (the products stay).
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.IOSNative.StoreKit
{
    public class PaymentManager
    {
        public static event Action<Result> OnStoreKitInitComplete;
        public static event Action<string> OnProductPurchasedExternally;
        public static event Action<string> OnTransactionStarted;
        public static event Action<PurchaseResult> OnTransactionComplete;
        public static event Action<RestoreResult> OnRestoreComplete;

        static readonly PaymentManager instance = new PaymentManager();

        static PaymentManager()
        {
            EngineHost.onReset += () =>
            {
                OnStoreKitInitComplete = null;
                OnProductPurchasedExternally = null;
                OnTransactionStarted = null;
                OnTransactionComplete = null;
                OnRestoreComplete = null;
                instance.IsStoreLoaded = false;
                instance.Products.ForEach(p => p.IsAvailable = false);
            };
        }

        PaymentManager()
        {
            Products = new List<Product>();
        }

        public static PaymentManager I
        {
            get { return instance; }
        }

        public List<Product> Products { get; private set; }
        public bool IsStoreLoaded { get; private set; }

        public bool IsInAppPurchasesEnabled
        {
            get { return true; }
        }

        // Host-facing: lists a product of the store settings (a product already listed is replaced).
        public void AddProduct(string productId, PriceTier tier)
        {
            Products.RemoveAll(p => p.Id == productId);
            Products.Add(new Product(productId, tier) { IsAvailable = IsStoreLoaded });
        }

        public Product GetProductById(string productId)
        {
            return Products.Find(p => p.Id == productId);
        }

        public void LoadStore()
        {
            Later.Run(() =>
            {
                IsStoreLoaded = true;
                Products.ForEach(p => p.IsAvailable = true);
                OnStoreKitInitComplete?.Invoke(new Result());
            });
        }
    }
}
