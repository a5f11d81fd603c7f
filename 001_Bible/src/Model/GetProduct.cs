/*
 * Product opens a billing connection. A refused connection and a null purchase both end in the
 * "was not bought" alert, with no database change. Otherwise EnableFeature is awaited on a new
 * DatabaseRepository built from App._connection's platform and path, and only then does the "is
 * unlocked" alert show.
 */
using System.Threading.Tasks;
using Bible.Interface;
using Plugin.InAppBilling;
using Prism.Services;

namespace Bible.Model
{
    /// <summary>
    /// Buys a translation from the store under its Path and unlocks it only when the purchase goes
    /// through. The reader is told either way.
    /// </summary>
    public class GetProduct : IProduct
    {
        private IPageDialogService _dialogService;

        public GetProduct(IPageDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public async Task Product(Files ProductId)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var purchase = await billing.ConnectAsync() ? await billing.PurchaseAsync(ProductId.Path, ItemType.InAppPurchase, "payload") : null;
                if (purchase == null)
                {
                    await _dialogService.DisplayAlertAsync("Purchase", ProductId.Name + " was not bought.", "Ok");
                    return;
                }
                var connection = App._connection;
                await new DatabaseRepository(connection.sqlPlatform, connection.dbPath).EnableFeature(ProductId);
                await _dialogService.DisplayAlertAsync("Purchase", ProductId.Name + " is unlocked.", "Ok");
            }
            finally
            {
                // This runs even when the purchase, an alert or the database write throws, and the
                // exception still reaches the caller after the disconnect.
                await billing.DisconnectAsync();
            }
        }
    }
}
