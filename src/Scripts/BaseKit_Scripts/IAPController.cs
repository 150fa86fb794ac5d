/*
 * Wraps the billing plugin. At startup it requests the configured products and caches the list
 * when the store replies, then turns purchase results into static events for other controllers.
 * BuyItem raises OnIAPRequest and shows the processing screen. The store's callback later hides
 * that screen, raises OnIAPPurchase only for a verified, purchased transaction, and then raises
 * OnIAPRequestEnd whatever the result. GetProduct reads the cache, so it finds nothing until a
 * product request has succeeded.
 */
using System;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using UnityEngine;


public class IAPController : MonoSingleton<IAPController>
{
    /// <summary>
    /// Listeners receive the product identifier. OnIAPRequestEnd passes null when the store returns
    /// no transaction.
    /// </summary>
    public delegate void IAPEvent(string id);
    public static event IAPEvent OnIAPPurchase;
    public static event IAPEvent OnIAPRequest;
    public static event IAPEvent OnIAPRequestEnd;

    /// <summary>
    /// Null until a product request succeeds, then replaced whole by each successful response.
    /// </summary>
    private BillingProduct[] _products;


    protected override void Awake()
    {
        base.Awake();
        RequestBillingProducts();
    }

    private void RequestBillingProducts()
    {
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    private void OnEnable()
    {
        Billing.DidFinishRequestForBillingProductsEvent +=
           OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent +=
            OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent +=
            OnDidFinishRestoringPurchases;
    }

    private void OnDisable()
    {
        Billing.DidFinishRequestForBillingProductsEvent -=
           OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent -=
            OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -=
            OnDidFinishRestoringPurchases;
    }

    private void OnDidFinishProductsRequest(BillingProduct[] regProductsList, string error)
    {
        // The processing screen is hidden whether the request failed or succeeded.
        CanvasController.Instance.ProcessingScreenStatus(false);
        
        // On error, any previously cached list is kept.
        if (error != null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("IAP: Error");
            }
        }
        else
        {
            _products = regProductsList;            

            if (Debug.isDebugBuild)
            {
                foreach (var product in _products)
                {
                    Debug.Log(product.Name + " -- " + product.Price);
                }
            }
        }
    }

    private void OnDidFinishTransaction(BillingTransaction transaction)
    {
        // Hidden first, so the overlay comes down whatever the outcome.
        CanvasController.Instance.ProcessingScreenStatus(false);
        
        if (transaction != null)
        {
            // Both checks must pass. A purchased but unverified transaction, or a verified one in
            // any other state, raises no purchase event.
            if (transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS &&
                                transaction.TransactionState == eBillingTransactionState.PURCHASED)
            {
                if (OnIAPPurchase != null)
                {
                    OnIAPPurchase(transaction.ProductIdentifier);
                }
            }
        }

        // Raised for every outcome, so listeners such as the ads logic can always clear their
        // in-purchase state.
        if (OnIAPRequestEnd != null)
        {
            OnIAPRequestEnd(transaction != null ? transaction.ProductIdentifier : null);
        }
    }

    /// <summary>
    /// Restored transactions are only logged. No purchase event is raised for them here.
    /// </summary>
    private void OnDidFinishRestoringPurchases(BillingTransaction[] transactions, string error)
    {

        Debug.Log(string.Format("Received restore purchases response. Error = {0}.", error.GetPrintableString()));


        // Let us iterate through received transactions

        if (transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", transactions.Length));

            foreach (var transaction in transactions)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Product Identifier = " + transaction.ProductIdentifier);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Transaction State = " + transaction.TransactionState);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Verification State = " + transaction.VerificationState);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Transaction Date[UTC] = " + transaction.TransactionDateUTC);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Transaction Date[Local] = " + transaction.TransactionDateLocal);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Transaction Identifier = " + transaction.TransactionIdentifier);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Transaction Receipt = " + transaction.TransactionReceipt);
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Error = " + transaction.Error.GetPrintableString());
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if the product is already owned, so neither the request event nor the
    /// processing screen appears. Otherwise the request event fires right after BuyProduct and
    /// before the overlay shows. The result arrives later through OnDidFinishTransaction.
    /// </summary>
    public void BuyItem(BillingProduct product)
    {
        bool _productPurchased = NPBinding.Billing.IsProductPurchased(product);
        
        if (!_productPurchased)
        {
            NPBinding.Billing.BuyProduct(product);

            if (OnIAPRequest != null)
            {
                OnIAPRequest(product.ProductIdentifier);
            }
            
            CanvasController.Instance.ProcessingScreenStatus(true);

            if (Debug.isDebugBuild)
            {
                Debug.Log("Purchase in Progress");
            }
        }
    }

    public void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
    }

    /// <summary>
    /// Linear search by identifier. Returns null when the list isn't loaded or nothing matches, and
    /// BuyItem reads the product's identifier, so callers must check before passing the result on.
    /// </summary>
    public BillingProduct GetProduct(string id)
    {
        BillingProduct _product = null;

        if (_products == null)
        {
            return _product;
        }

        foreach (BillingProduct prod in _products)
        {
            if (prod.ProductIdentifier == id)
            {
                return prod;
            }
        }

        return _product;
    }
}
