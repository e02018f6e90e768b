// Stand-in for IOS Native StoreKit's answers: a transaction's result and state, and a restore's result.
using SA.Common.Models;

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState
    {
        Purchased = 0,
        Restored = 1,
        Deferred = 2,
        Failed = 3
    }

    public class PurchaseResult : Result
    {
        public string ProductIdentifier { get; }
        public PurchaseState State { get; }
    }

    public class RestoreResult : Result
    {
    }
}
