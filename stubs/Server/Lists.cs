// Part of the replacement server written for this project (not the real backend).
// Lists: the order download of the order history (DownLoadFirstTime.DownLoadAndSyncOrders), which names
// the user in the path, /{userLoginRoleId}/{userLoginId}/{contactId}, and puts its other parameters after
// it with '&' (so the last segment reads "contactId&beforeDay=N"): GET Suppliapi/orderHeader/GetorderHeader,
// Suppliapi/Delta/GetDeltaOrder (List<orderHeader>) and Suppliapi/orderDetail/GetorderDetail
// (List<orderDetail>), the orders of the accounts of that contact.
using System.Text.Json.Nodes;
using static RenmetorServer.Store;

namespace RenmetorServer;

public static class Lists
{
    public static void Map(WebApplication app, Store store, Func<object?, IResult> J)
    {
        List<JsonObject> Headers(string contact)
        {
            int contactId = int.TryParse(contact.Split('&')[0], out var c) ? c : 0;
            var accounts = store.Rows("accounts").Where(a => Int(a, "contactId") == contactId).Select(a => Int(a, "accountId")).ToHashSet();
            return store.Rows("orderHeaders").Where(h => accounts.Contains(Int(h, "accountId"))).ToList();
        }
        foreach (var path in new[] { "/Suppliapi/orderHeader/GetorderHeader", "/Suppliapi/Delta/GetDeltaOrder" })
            app.MapGet(path + "/{role}/{user}/{contact}", (string contact) => store.Read(() => J(ToArray(Headers(contact)))));
        app.MapGet("/Suppliapi/orderDetail/GetorderDetail/{role}/{user}/{contact}", (string contact) => store.Read(() =>
        {
            var ids = Headers(contact).Select(h => Int(h, "orderHeaderId")).ToHashSet();
            return J(ToArray(store.Rows("orderDetails").Where(d => ids.Contains(Int(d, "orderHeaderId")))));
        }));
    }
}
