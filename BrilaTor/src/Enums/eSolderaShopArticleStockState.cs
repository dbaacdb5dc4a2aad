/*
 * Stock states from None 0 through Out 3, in declared order.
 */
namespace BrilaTor.Enums
{
    public enum eSolderaShopArticleStockState
    {
        None,
        Available,
        LittleAvailable,
        Out
    }
}
