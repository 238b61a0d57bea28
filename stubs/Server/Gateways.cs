// Part of the replacement server written for this project (not the real backend).
// Gateways: plain stand-ins for the two payment gateways the app uses. They approve without charging
// anything and record each request (tables facTransactions, pagaditoTransactions).
//  - First Atlantic Commerce XML API (CreditCardPageModel, BACHelper): POST /PGServiceXML/Authorize
//    (AuthorizeRequest -> AuthorizeResponse) and POST /PGServiceXML/Authorize3DS (Authorize3DSRequest ->
//    Authorize3DSResponse, whose HTMLFormData page posts the result (MerID, AcqID, OrderID, ResponseCode,
//    ReasonCode, ReasonCodeDesc, ReferenceNo, PaddedCardNo, AuthCode, OriginalResponseCode) to the request's
//    MerchantResponseURL; the backend there (Program.cs, SendTransaction/AuthorizacionConfirm) records it and
//    sends the browser on to /PGServiceXML/finish_gateway.php?ReferenceNumber=R&authorized=1&settle=1
//    &ResponseCode=00, the URL that ConfirmBACPage watches for). A card number that fails the Luhn check, one
//    of DeclinedCards, or an expired MMYY date is declined (a DeclinedCards number on Authorize3DS passes
//    3-D Secure and its result is declined: ResponseCode=2, then authorized=0&settle=0&ResponseCode=05).
//  - Pagadito SOAP web service (002_RenmetorDroidPagadito/src/PagaditoSoapClient.cs, RPC/encoded, request
//    and response namespace urn:wspg, SOAPAction "urn:ws#<operation>", answer element "return" holding a
//    JSON string): POST /pagadito with connect, exec_trans, get_status. exec_trans answers the URL of a
//    payment page, GET /pagadito/pay?token=T, which completes the payment (status COMPLETED) when opened.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using static RenmetorServer.Store;

namespace RenmetorServer;

public static class Gateways
{
    public static readonly string[] DeclinedCards = { "4000000000000002", "5100000000000016", "340000000000017" };
    static readonly XNamespace Fac = "http://schemas.firstatlanticcommerce.com/gateway/data";
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
    static readonly XNamespace Wspg = "urn:wspg";

    static async Task<string> ReadText(HttpRequest r)
    {
        using var reader = new StreamReader(r.Body);
        return await reader.ReadToEndAsync();
    }

    static string Digits(int n) => string.Concat(Enumerable.Range(0, n).Select(_ => RandomNumberGenerator.GetInt32(10)));

    public static bool Luhn(string number)
    {
        if (number.Length < 12 || !number.All(char.IsDigit)) return false;
        int sum = 0;
        for (int i = 0; i < number.Length; i++)
        {
            int d = number[number.Length - 1 - i] - '0';
            if (i % 2 == 1) { d *= 2; if (d > 9) d -= 9; }
            sum += d;
        }
        return sum % 10 == 0;
    }

    static bool NotExpired(string mmyy) =>
        mmyy.Length == 4 && int.TryParse(mmyy[..2], out var m) && int.TryParse(mmyy[2..], out var y) && m is >= 1 and <= 12
        && new DateTime(2000 + y, m, 1).AddMonths(1) > DateTime.Now;

    static IResult Xml(XElement root, int status = 200) =>
        Results.Text(new XDeclaration("1.0", "utf-8", null) + "\n" + root.ToString(SaveOptions.DisableFormatting), "text/xml", Encoding.UTF8, status);

    public static void Map(WebApplication app, Store store)
    {
        // ---------- First Atlantic Commerce ----------
        (string? error, JsonObject card) ReadFac(string text)
        {
            XDocument doc;
            try { doc = XDocument.Parse(text); } catch (System.Xml.XmlException) { return ("Invalid XML", new JsonObject()); }
            string V(string name) => doc.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value?.Trim() ?? "";
            var number = V("CardNumber");
            var o = new JsonObject
            {
                ["OrderNumber"] = V("OrderNumber"), ["Amount"] = V("Amount"), ["Currency"] = V("Currency"),
                ["MerchantId"] = V("MerchantId"), ["AcquirerId"] = V("AcquirerId"), ["MerchantResponseURL"] = V("MerchantResponseURL"),
                ["CardLast4"] = number.Length >= 4 ? number[^4..] : number,
                ["PaddedCardNumber"] = number.Length >= 4 ? new string('X', number.Length - 4) + number[^4..] : number
            };
            // Approval rests only on these local checks, tried in order so that the first failing
            // one gives the description; no issuer is ever asked, as a real card gateway would. A
            // number that passes Luhn but is in DeclinedCards is refused here before its expiry
            // date or CVV2 is even looked at.
            string? error = !Luhn(number) ? "Invalid card number." : DeclinedCards.Contains(number) ? "Transaction is declined."
                : !NotExpired(V("CardExpiryDate")) ? "Card is expired." : !V("CardCVV2").All(char.IsDigit) || V("CardCVV2").Length is < 3 or > 4 ? "Invalid CVV2."
                : string.IsNullOrEmpty(V("OrderNumber")) ? "Missing order number." : null;
            return (error, o);
        }

        app.MapPost("/PGServiceXML/Authorize", async (HttpRequest r) =>
        {
            var (error, t) = ReadFac(await ReadText(r));
            return store.Write(() =>
            {
                bool ok = error == null;
                var reference = ok ? Digits(12) : "";
                t["kind"] = "Authorize"; t["approved"] = ok; t["ReferenceNumber"] = reference; t["ReasonCodeDescription"] = error ?? "Transaction is approved.";
                store.Record("facTransactions", t);
                return Xml(new XElement(Fac + "AuthorizeResponse", new XAttribute(XNamespace.Xmlns + "i", Xsi),
                    new XElement(Fac + "AcquirerId", Str(t, "AcquirerId")),
                    new XElement(Fac + "CreditCardTransactionResults",
                        new XElement(Fac + "AuthCode", ok ? Digits(6) : ""),
                        new XElement(Fac + "AVSResult", ""),
                        new XElement(Fac + "CVV2Result", ok ? "M" : "N"),
                        new XElement(Fac + "OriginalResponseCode", ok ? "00" : "05"),
                        new XElement(Fac + "PaddedCardNumber", Str(t, "PaddedCardNumber")),
                        new XElement(Fac + "ReasonCode", ok ? "1" : "2"),
                        new XElement(Fac + "ReasonCodeDescription", Str(t, "ReasonCodeDescription")),
                        new XElement(Fac + "ReferenceNumber", reference),
                        new XElement(Fac + "ResponseCode", ok ? "1" : "2"),
                        new XElement(Fac + "TokenizedPAN", "")),
                    new XElement(Fac + "CustomData", ""),
                    new XElement(Fac + "MerchantId", Str(t, "MerchantId")),
                    new XElement(Fac + "OrderNumber", Str(t, "OrderNumber")),
                    new XElement(Fac + "Signature", Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(reference + Str(t, "OrderNumber"))))),
                    new XElement(Fac + "SignatureMethod", "SHA1")));
            });
        });

        app.MapPost("/PGServiceXML/Authorize3DS", async (HttpRequest r) =>
        {
            var (error, t) = ReadFac(await ReadText(r));
            return store.Write(() =>
            {
                // A declined card passes 3-D Secure and is then refused: the page finishes with authorized=0.
                bool ok = error == null, passes3DS = ok || error == "Transaction is declined.";
                var reference = passes3DS ? Digits(12) : "";
                t["kind"] = "Authorize3DS"; t["approved"] = false; t["pending3DS"] = passes3DS; t["ReferenceNumber"] = reference;
                t["ReasonCodeDescription"] = passes3DS ? "Waiting for 3-D Secure" : error;
                store.Record("facTransactions", t);
                // A POST form: the browser takes the result to the request's MerchantResponseURL.
                var fields = new[] { ("MerID", Str(t, "MerchantId")), ("AcqID", Str(t, "AcquirerId")), ("OrderID", Str(t, "OrderNumber")),
                    ("ResponseCode", ok ? "1" : "2"), ("ReasonCode", ok ? "1" : "2"), ("ReasonCodeDesc", ok ? "Transaction is approved." : error),
                    ("ReferenceNo", reference), ("PaddedCardNo", Str(t, "PaddedCardNumber")), ("AuthCode", ok ? Digits(6) : ""), ("OriginalResponseCode", ok ? "00" : "05") };
                // The page submits itself on load, so the cardholder is never asked to
                // authenticate with the issuer as in real 3-D Secure. When the card fails its
                // checks, the form data stays empty and ResponseCode is 3.
                var html = passes3DS ? $"<html><body onload=\"document.forms[0].submit()\"><p>3-D Secure (servidor de prueba): pago {(ok ? "aprobado" : "rechazado")} sin cargo.</p>"
                              + $"<form method=\"POST\" action=\"{Str(t, "MerchantResponseURL")}\">"
                              + string.Concat(fields.Select(f => $"<input type=\"hidden\" name=\"{f.Item1}\" value=\"{f.Item2}\"/>"))
                              + "<button type=\"submit\">Continuar</button></form></body></html>"
                          : "";
                return Xml(new XElement(Fac + "Authorize3DSResponse", new XAttribute(XNamespace.Xmlns + "i", Xsi),
                    new XElement(Fac + "HTMLFormData", html),
                    new XElement(Fac + "ResponseCode", passes3DS ? 0 : 3),
                    new XElement(Fac + "ResponseCodeDescription", passes3DS ? "Success" : error)));
            });
        });

        app.MapMethods("/PGServiceXML/finish_gateway.php", new[] { "GET", "POST" }, (HttpRequest r) => store.Write(() =>
        {
            var reference = r.Query["ReferenceNumber"].ToString();
            var t = store.Rows("facTransactions").LastOrDefault(x => Str(x, "ReferenceNumber") == reference && reference.Length > 0);
            bool ok = t != null && r.Query["authorized"] == "1" && r.Query["ResponseCode"] == "00";
            if (t != null) { t["approved"] = ok; t["pending3DS"] = false; t["ReasonCodeDescription"] = ok ? "Transaction is approved." : "Transaction is declined."; }
            return Results.Content($"<html><body><p>{(ok ? "Pago aprobado" : "Pago no aprobado")}: {reference}</p></body></html>", "text/html", Encoding.UTF8);
        }));

        // ---------- Pagadito (SOAP) ----------
        IResult SoapAnswer(string operation, JsonObject value) =>
            Xml(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Soap), new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"),
                new XAttribute(XNamespace.Xmlns + "SOAP-ENC", "http://schemas.xmlsoap.org/soap/encoding/"),
                new XAttribute(XNamespace.Xmlns + "ns1", Wspg),
                new XAttribute(Soap + "encodingStyle", "http://schemas.xmlsoap.org/soap/encoding/"),
                new XElement(Soap + "Body",
                    new XElement(Wspg + (operation + "Response"),
                        new XElement("return", new XAttribute(Xsi + "type", "xsd:string"), value.ToJsonString(new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))))));

        IResult SoapFault(string message) =>
            Xml(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Soap),
                new XElement(Soap + "Body", new XElement(Soap + "Fault",
                    new XElement("faultcode", "SOAP-ENV:Client"), new XElement("faultstring", message)))), 500);

        JsonObject Answer(string code, string message, JsonNode? value) =>
            new() { ["code"] = code, ["message"] = message, ["value"] = value, ["datetime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };

        app.MapPost("/pagadito", async (HttpRequest r) =>
        {
            XElement? call;
            try { call = XDocument.Parse(await ReadText(r)).Descendants(Soap + "Body").FirstOrDefault()?.Elements().FirstOrDefault(); }
            catch (System.Xml.XmlException) { return SoapFault("Invalid XML"); }
            if (call == null) return SoapFault("No SOAP body");
            string A(string name) => call.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value ?? "";
            string op = call.Name.LocalName;
            return store.Write(() =>
            {
                var connections = store.Rows("pagaditoTransactions");
                switch (op)
                {
                    case "connect":
                        if (string.IsNullOrEmpty(A("uid")) || string.IsNullOrEmpty(A("wsk")))
                            return SoapAnswer(op, Answer("PG2001", "Incomplete data", null));
                        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                        store.Record("pagaditoTransactions", new JsonObject { ["kind"] = "connection", ["token"] = token, ["uid"] = A("uid") });
                        return SoapAnswer(op, Answer("PG1001", "Connected", token));
                    case "exec_trans":
                        if (!connections.Any(c => Str(c, "kind") == "connection" && Str(c, "token") == A("token")))
                            return SoapAnswer(op, Answer("PG3001", "Connection couldn't be established", null));
                        if (string.IsNullOrEmpty(A("ern")) || string.IsNullOrEmpty(A("amount")))
                            return SoapAnswer(op, Answer("PG2001", "Incomplete data", null));
                        var tokenTrans = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                        store.Record("pagaditoTransactions", new JsonObject
                        {
                            ["kind"] = "transaction", ["token_trans"] = tokenTrans, ["ern"] = A("ern"), ["amount"] = A("amount"),
                            ["currency"] = A("currency"), ["details"] = A("details"), ["status"] = "REGISTERED", ["reference"] = "", ["date_trans"] = ""
                        });
                        return SoapAnswer(op, Answer("PG1002", "Transaction registered", $"{r.Scheme}://{r.Host}/pagadito/pay?token={tokenTrans}"));
                    case "get_status":
                        if (!connections.Any(c => Str(c, "kind") == "connection" && Str(c, "token") == A("token")))
                            return SoapAnswer(op, Answer("PG3001", "Connection couldn't be established", null));
                        var t = connections.LastOrDefault(c => Str(c, "kind") == "transaction" && Str(c, "token_trans") == A("token_trans"));
                        if (t == null) return SoapAnswer(op, Answer("PG3002", "Transaction not found", null));
                        return SoapAnswer(op, Answer("PG1003", "Transaction status", new JsonObject
                        {
                            ["status"] = Str(t, "status"), ["ern"] = Str(t, "ern"), ["reference"] = Str(t, "reference"),
                            ["date_trans"] = Str(t, "date_trans"), ["amount"] = Str(t, "amount")
                        }));
                    default:
                        return SoapFault($"Operation {op} is not served by this stand-in");
                }
            });
        });

        app.MapGet("/pagadito/pay", (HttpRequest r) => store.Write(() =>
        {
            var token = r.Query["token"].ToString();
            var t = store.Rows("pagaditoTransactions").LastOrDefault(c => Str(c, "kind") == "transaction" && Str(c, "token_trans") == token);
            if (t == null) return Results.NotFound();
            // Opening the page completes the payment at once, with no buyer input. Only a
            // REGISTERED transaction moves on, so a second visit keeps the first reference and
            // date.
            if (Str(t, "status") == "REGISTERED")
            {
                t["status"] = "COMPLETED";
                t["reference"] = Digits(10);
                t["date_trans"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            var back = $"/pagadito/return?token={token}&ern={Uri.EscapeDataString(Str(t, "ern") ?? "")}";
            return Results.Content($"<html><body><p>Pagadito (servidor de prueba): pago {Str(t, "status")}, referencia {Str(t, "reference")}.</p>"
                                   + $"<a href=\"{back}\">Volver al comercio</a></body></html>", "text/html", Encoding.UTF8);
        }));

        app.MapGet("/pagadito/return", (HttpRequest r) =>
            Results.Content($"<html><body><p>Pago terminado: {r.Query["token"]}</p></body></html>", "text/html", Encoding.UTF8));
    }
}
