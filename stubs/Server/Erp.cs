// Part of the replacement server written for this project (not the real backend).
// Erp: plain stand-ins for the ERP services the app posts to outside the Suppliapi host. They record
// what they get (tables erpPreventas, erpPayments, erpOrders) and answer in the form the app parses:
//  - the "JalsaTro/Global Alimentos" ERP, a fixed IP in the app: POST /api/Preventas (Post_Invoice ->
//    List<Response_Post_Invoice>), POST /api/Preventa/Denegar (DenegarFactura -> bool),
//    POST /api/DetallePagoPreventa/Upsert (UpsetDiga -> bool);
//  - the BELNEREN order service, whose URL the app downloads (intUrlWebServices module type 4, urlBase
//    "{self}" in seed.json = this server): POST /WC/Customer.svc/SaveOrder?key=K (BELNEREN_OrderViewModel
//    -> BELNERENResponsePostOrder), and the order tracking service of TrackingStatusPageModel:
//    POST /WC/Customer.svc/ProcessStatusTxn?key=K (BodyGetStatusOrderBELNEREN -> SaveOrderStatusResult);
//  - the e-commerce stock lookup of FillList.GetItems: GET /api/Itemstrackings/ExistenceItemRenmetor.
// Nothing is forwarded anywhere. POST /_stub/tracking?cOrderId=N&cProcessStatusId=S moves an ERP order
// along (0 processed, 1 packed, 3 sent, 5 delivered), as the ERP would.
using System.Text.Json.Nodes;
using static RenmetorServer.Store;

namespace RenmetorServer;

public static class Erp
{
    static readonly Dictionary<int, string> StatusNames = new() { [0] = "Procesado", [1] = "Empaquetado", [3] = "Enviado", [5] = "Entregado" };

    static async Task<JsonNode?> ReadJson(HttpRequest r)
    {
        using var reader = new StreamReader(r.Body);
        var text = await reader.ReadToEndAsync();
        try { return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text); } catch (System.Text.Json.JsonException) { return null; }
    }

    static string? BasicUser(HttpRequest r)
    {
        var h = r.Headers.Authorization.ToString();
        if (!h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
        try { var s = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(h[6..].Trim())); return s.Split(':')[0]; }
        catch (FormatException) { return null; }
    }

    /// <summary>One order (OrderContracts) into the ERP: its cTransactionId, or 0 when it has no customer or no articles.</summary>
    public static int SaveOrder(Store store, JsonObject order)
    {
        bool ok = (order["OrderItemXrefContracts"] as JsonArray)?.Count > 0 && Int(order, "cAccountId") > 0;
        int id = ok ? 60000 + store.Rows("erpOrders").Count() + 1 : 0;
        if (ok) store.Record("erpOrders", new JsonObject
        {
            ["cTransactionId"] = id, ["ID"] = order["ID"]?.DeepClone(), ["cProcessStatusId"] = 0, ["order"] = order.DeepClone()
        });
        return id;
    }

    public static void Map(WebApplication app, Store store, Func<object?, IResult> J)
    {
        JsonObject? Preventa(JsonObject? body) => Int(body, "cod_factura") is int n && n > 0
            ? store.Rows("erpPreventas").FirstOrDefault(p => Int(p, "numero_pedido_generado") == n) : null;

        app.MapPost("/api/Preventas", async (HttpRequest r) =>
        {
            var body = await ReadJson(r) as JsonObject;
            return store.Write(() =>
            {
                string? problem = body == null ? "Pedido vacío"
                    : string.IsNullOrEmpty(Str(body, "codigo_cliente")) ? "El código del cliente es obligatorio"
                    : (body["detalles"] as JsonArray)?.Count is null or 0 ? "El pedido no tiene detalles"
                    : (body["detalles"] as JsonArray)!.OfType<JsonObject>().Any(d => string.IsNullOrEmpty(Str(d, "codigo_articulo"))) ? "El código de artículo es obligatorio"
                    : null;
                int number = problem == null ? 80000 + store.Rows("erpPreventas").Count(p => Int(p, "numero_pedido_generado") > 0) + 1 : 0;
                store.Record("erpPreventas", new JsonObject
                {
                    ["basicUser"] = BasicUser(r), ["numero_pedido_generado"] = number,
                    ["estado"] = problem == null ? "GENERADO" : "RECHAZADO", ["mensajes"] = problem, ["body"] = body?.DeepClone()
                });
                return J(new JsonArray(new JsonObject
                {
                    ["exito"] = problem == null, ["numero_pedido_generado"] = number, ["mensajes"] = problem ?? $"Pedido {number} generado"
                }));
            });
        });

        app.MapPost("/api/Preventa/Denegar", async (HttpRequest r) =>
        {
            var body = await ReadJson(r) as JsonObject;
            return store.Write(() =>
            {
                var p = Preventa(body);
                if (p == null) return J(false);
                p["estado"] = "DENEGADO";
                p["deniedAt"] = Now();
                return J(true);
            });
        });

        app.MapPost("/api/DetallePagoPreventa/Upsert", async (HttpRequest r) =>
        {
            var body = await ReadJson(r) as JsonObject;
            return store.Write(() =>
            {
                var p = Preventa(body);
                if (p == null || body == null) return J(false);
                var old = store.Rows("erpPayments").FirstOrDefault(x => Int(x, "cod_factura") == Int(body, "cod_factura"));
                if (old != null) Merge(old, body); else store.Record("erpPayments", Copy(body));
                p["estado"] = "PAGADO";
                return J(true);
            });
        });

        bool KeyOk(HttpRequest r) => r.Query.TryGetValue("key", out var k) &&
            store.Rows("webServiceParams").Any(p => Str(p, "parameterKey") == "key" && Str(p, "parameterValue") == k.ToString());

        app.MapPost("/WC/Customer.svc/SaveOrder", async (HttpRequest r) =>
        {
            if (!KeyOk(r)) return Results.Unauthorized();
            var body = await ReadJson(r) as JsonObject;
            return store.Write(() =>
            {
                var results = new JsonArray();
                foreach (var order in (body?["OrderContracts"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                {
                    int id = SaveOrder(store, order);
                    bool ok = id > 0;
                    results.Add(new JsonObject
                    {
                        ["TransactionType"] = "Order", ["cTransactionId"] = id, ["message"] = ok ? "Orden registrada" : "Orden sin cliente o sin artículos",
                        ["status"] = ok ? "Success" : "Error", ["time"] = Now()
                    });
                }
                if (results.Count == 0)
                    results.Add(new JsonObject { ["TransactionType"] = "Order", ["cTransactionId"] = 0, ["message"] = "Sin órdenes", ["status"] = "Error", ["time"] = Now() });
                return J(new JsonObject
                {
                    ["SaveOrderResult"] = new JsonObject
                    {
                        ["LastPageNumber"] = 1, ["RemainingRecords"] = 0, ["Servertime"] = Now(), ["Table"] = "GetResultSetTransaction",
                        ["TotalRecords"] = results.Count, ["GetResultSetTransaction"] = results
                    }
                });
            });
        });

        app.MapPost("/WC/Customer.svc/ProcessStatusTxn", async (HttpRequest r) =>
        {
            if (!KeyOk(r)) return Results.Unauthorized();
            var body = await ReadJson(r) as JsonObject;
            return store.Read(() =>
            {
                var result = new JsonArray();
                var order = store.Rows("erpOrders").FirstOrDefault(o => Int(o, "cTransactionId") == Int(body, "cOrderId"));
                if (order != null)
                {
                    int status = Int(order, "cProcessStatusId") ?? 0;
                    result.Add(new JsonObject
                    {
                        ["cOrderId"] = Int(order, "cTransactionId"), ["type"] = Int(body, "type") ?? 1,
                        ["cProcessStatusId"] = status, ["processStatusName"] = StatusNames.GetValueOrDefault(status, "En proceso")
                    });
                }
                return J(new JsonObject
                {
                    ["LastPageNumber"] = 1, ["RemainingRecords"] = 0, ["Servertime"] = Now(), ["Table"] = "ProcessStatus",
                    ["TotalRecords"] = result.Count, ["Result"] = result
                });
            });
        });

        app.MapPost("/_stub/tracking", (HttpRequest r) => store.Write(() =>
        {
            int.TryParse(r.Query["cOrderId"], out var id);
            int.TryParse(r.Query["cProcessStatusId"], out var status);
            var order = store.Rows("erpOrders").FirstOrDefault(o => Int(o, "cTransactionId") == id);
            if (order == null) return Results.NotFound();
            order["cProcessStatusId"] = status;
            return J(Copy(order));
        }));

        app.MapGet("/api/Itemstrackings/ExistenceItemRenmetor", (HttpRequest r) => store.Read(() =>
        {
            int.TryParse(r.Query["pTenantId"], out var tenant);
            int.TryParse(r.Query["pitemId"], out var itemId);
            return J(new JsonArray(store.Rows("items")
                .Where(i => (tenant == 0 || Int(i, "tenantId") == tenant) && (itemId == 0 || Int(i, "itemId") == itemId))
                .Select(i => (JsonNode?)new JsonObject
                {
                    ["ItemId"] = Int(i, "itemId"), ["inStock"] = (Dec(i, "Existencia") ?? 0) - (Dec(i, "Reserva") ?? 0)
                }).ToArray()));
        }));
    }
}
