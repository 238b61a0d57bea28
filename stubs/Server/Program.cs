// Part of the replacement server written for this project (not the real backend).
// Program: it stands in for the Renmetor backend's REST API ("Suppliapi/...", which the app reaches
// through Services/RestClient.cs), written from the app's own calls and model classes. Basic auth on
// Login/AuthenticateEcommerce answers a JSON string token; every other Suppliapi path wants that
// token as Bearer. Data lives in Store (from seed.json). The ERP stand-ins are in Erp.cs, the payment
// gateway stand-ins in Gateways.cs (the card gateway's 3-D Secure result comes back here, to
// SendTransaction/AuthorizacionConfirm). The app's reachability probe only opens a TCP connection, so this
// server's port answering is enough for it.
//
// Start: dotnet run --project stubs/Server -- --port 5080   (or --urls http://127.0.0.1:5080)
// Options: --seed FILE (default: seed.json beside the program), --data FILE (state file: loaded if it
// exists, written after every change; without it the data is kept in memory only).
// Not part of the app's API, for looking and steering: GET /_stub/emails (e-mails the app asked to send,
// recorded, not sent), GET /_stub/tables and /_stub/tables/{name} (everything held), POST /_stub/config?code=C
// &parameter=P (change a vw_Config value), POST /_stub/tracking?cOrderId=N&cProcessStatusId=S (see Erp.cs).
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using RenmetorServer;
using static RenmetorServer.Store;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
if (builder.Configuration["port"] is string port) builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
else if (builder.Configuration["urls"] == null && Environment.GetEnvironmentVariable("ASPNETCORE_URLS") == null)
    builder.WebHost.UseUrls("http://127.0.0.1:5080");

string seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
if (!File.Exists(seedPath)) seedPath = Path.Combine(builder.Environment.ContentRootPath, "seed.json");
var store = Store.Load(seedPath, builder.Configuration["data"]);
var app = builder.Build();

// One line per request on the console, and Bearer checking for the Suppliapi paths.
app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path.Value ?? "";
    if (path.StartsWith("/Suppliapi/", StringComparison.OrdinalIgnoreCase)
        && !path.Equals("/Suppliapi/Login/AuthenticateEcommerce", StringComparison.OrdinalIgnoreCase))
    {
        var h = ctx.Request.Headers.Authorization.ToString();
        var token = h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h[7..].Trim() : "";
        var uid = store.Read(() => token.Length > 0 ? Int(store.Tokens, token) : null);
        if (uid == null)
        {
            ctx.Response.StatusCode = 401;
            Console.WriteLine($"{ctx.Request.Method} {path}{ctx.Request.QueryString} -> 401 (no token issued by this server)");
            return;
        }
        ctx.Items["userLoginId"] = uid;
    }
    await next();
    Console.WriteLine($"{ctx.Request.Method} {path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
});

const int DefaultTenant = 127;
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

// ---------- helpers ----------
IResult J(object? value) => Results.Text(value is JsonNode n ? n.ToJsonString(jsonOptions)
                                          : JsonSerializer.Serialize(value, jsonOptions), "application/json", Encoding.UTF8);
string? Q(HttpRequest r, string key) => r.Query.TryGetValue(key, out var v) ? v.ToString() : null;
int? QI(HttpRequest r, string key) => int.TryParse(Q(r, key), out var i) ? i : null;
int Tenant(HttpRequest r) => QI(r, "tenantId") ?? DefaultTenant;
async Task<JsonObject?> Body(HttpRequest r)
{
    using var reader = new StreamReader(r.Body);
    var text = await reader.ReadToEndAsync();
    try { return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text) as JsonObject; }
    catch (JsonException) { return null; }
}
bool Same(string? a, string? b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
IEnumerable<JsonObject> ByTenant(string table, int tenant) => store.Rows(table).Where(x => (Int(x, "tenantId") ?? tenant) == tenant);
JsonArray List(string table, int tenant) => ToArray(ByTenant(table, tenant));
string NewCode() => RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
string NewToken(JsonObject user)
{
    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
    store.Tokens[token] = Int(user, "userLoginId");
    return token;
}
JsonObject Email(string? to, string subject, string body, string kind) =>
    store.Record("emails", new JsonObject { ["to"] = to, ["subject"] = subject, ["body"] = body, ["kind"] = kind });

JsonObject? FindUser(string? name, int tenant) =>
    string.IsNullOrEmpty(name) ? null
    : ByTenant("users", tenant).FirstOrDefault(u => Same(Str(u, "userName"), name) || Same(Str(u, "email"), name));
JsonObject? UserById(int? id) => id == null ? null : store.Find("users", "userLoginId", id.Value);
// Social providers (facebook, gmail/google) log in with the provider's word, not a password.
bool PasswordOk(JsonObject user, string? password, string? provider)
{
    if (Str(user, "password") == password) return true;
    if (string.IsNullOrEmpty(provider)) return false;
    return Same(Str(user, "registrationForm"), provider)
           || (provider.Contains("face", StringComparison.OrdinalIgnoreCase) && Str(user, "facebookClientId") != null)
           || ((provider.Contains("google", StringComparison.OrdinalIgnoreCase) || provider.Contains("gmail", StringComparison.OrdinalIgnoreCase)) && Str(user, "googleClientId") != null);
}
JsonObject? AccountOf(JsonObject user)
{
    int contactId = Int(user, "contactId") ?? 0;
    return store.Rows("accounts").FirstOrDefault(a => contactId > 0 && (Int(a, "contactId") == contactId || Int(a, "primaryContactId") == contactId));
}
JsonObject? AccountById(int? id) => id == null ? null : store.Find("accounts", "accountId", id.Value);
string? TenantName(int tenant) => Str(ByTenant("config", tenant).FirstOrDefault(c => Str(c, "code") == "SM109"), "parameter") ?? "Renmetor";

// userLogin as the app's Modelo/IModels.cs userLogin class.
JsonObject UserLogin(JsonObject user)
{
    var o = Copy(user);
    o["useractive"] = Bool(user, "useractive") ?? true;
    o["planactive"] = true;
    return o;
}

// vw_EcommerceUsers (Modelo/SQL/vw_EcommerceUsers.cs): the login joined with its contact, account and tenant.
JsonObject EcommerceUser(JsonObject user)
{
    var a = AccountOf(user) ?? new JsonObject();
    int tenant = Int(user, "tenantId") ?? DefaultTenant;
    var o = new JsonObject();
    foreach (var k in new[] { "userLoginId", "userLoginTypeId", "contactId", "userName", "email", "password", "password2", "iterations",
                              "confirmKey", "secretQuestion", "secretAnswer", "offset", "lastLoginDateTime", "lastPasswordReset", "isLocked",
                              "tenantId", "updatedById", "createdById", "modifyDateTime", "insertDateTime", "external_userId", "isGuest",
                              "facebookClientId", "facebookMail", "googleClientId", "googleMail" })
        o[k] = user[k]?.DeepClone();
    o["active"] = (Bool(user, "active") ?? true) && (Bool(user, "useractive") ?? true);
    o["isLocked"] = Bool(user, "isLocked") ?? false;
    o["isGuest"] = Bool(user, "isGuest") ?? false;
    o["name"] = a["name"]?.DeepClone();
    o["lastName"] = a["lastName"]?.DeepClone();
    o["contactEmail"] = a["email"]?.DeepClone() ?? user["email"]?.DeepClone();
    o["activeContact"] = true;
    o["companyName"] = TenantName(tenant);
    o["companyURL"] = null;
    o["database"] = null;
    o["allocatedUsers"] = 0;
    o["billingRefNumber"] = null;
    o["activeTenant"] = true;
    o["accountId"] = Int(a, "accountId") ?? 0;
    o["accountNumber"] = a["accountNumber"]?.DeepClone();
    o["accountTermId"] = a["accountTermId"]?.DeepClone();
    o["accountPaymentTypeId"] = a["accountPaymentTypeId"]?.DeepClone();
    o["accountCompanyName"] = a["companyName"]?.DeepClone();
    o["companyName2"] = a["companyName2"]?.DeepClone();
    o["primaryContactId"] = Int(a, "primaryContactId") ?? Int(a, "contactId");
    o["PrimaryCreditCardId"] = null;
    o["creditLine"] = a["creditLine"]?.DeepClone();
    o["balance"] = a["balance"]?.DeepClone();
    o["accountActive"] = Bool(a, "active") ?? true;
    foreach (var k in new[] { "image", "addressLine", "addressLine2", "addressLine3", "accountCategoryId", "montoMinimoEnOrden",
                              "external_accountId", "datebirthday", "number", "accountTypeId" })
        o[k] = a[k]?.DeepClone();
    return o;
}

// vw_employees (Modelo/SQL/vw_employees.cs): what the app keeps as the connected person's profile; the
// preferred address is the first of the person's own addresses that the server holds (the profile's map edit opens it).
JsonObject Employee(JsonObject user)
{
    var a = AccountOf(user) ?? new JsonObject();
    int gender = Int(a, "contactGenderId") ?? 0;
    var address = store.Rows("addresses").FirstOrDefault(x => Int(x, "contactId") == Int(user, "contactId") && Bool(x, "active") != false);
    return new JsonObject
    {
        ["employeeNumber"] = "", ["employeeTypeId"] = 0, ["employeeTypeName"] = "Ecommerce",
        ["name"] = a["name"]?.DeepClone(), ["lastName"] = a["lastName"]?.DeepClone(),
        ["email"] = a["email"]?.DeepClone() ?? user["email"]?.DeepClone(), ["emailAlt"] = a["emailAlt"]?.DeepClone(),
        ["contactGenderId"] = gender,
        ["contactGender"] = Str(store.Rows("genders").FirstOrDefault(g => Int(g, "contactGenderId") == gender), "name"),
        ["contactPhoneTypeId"] = null, ["contactPhoneType"] = null, ["PreferredContactAddressId"] = Int(address, "contactAddressId"),
        ["addressLine"] = a["addressLine"]?.DeepClone(), ["addressLine2"] = a["addressLine2"]?.DeepClone(), ["addressLine3"] = a["addressLine3"]?.DeepClone(),
        ["city"] = null, ["state"] = null, ["country"] = null, ["postalCode"] = a["postalCode"]?.DeepClone(),
        ["longitude"] = a["longitude"]?.DeepClone(), ["latitude"] = a["latitude"]?.DeepClone(),
        ["dateHire"] = null, ["dateRelease"] = null, ["docNumber"] = null,
        ["active"] = Bool(user, "active") ?? true, ["tenantId"] = Int(user, "tenantId") ?? DefaultTenant,
        ["userLoginId"] = Int(user, "userLoginId"), ["userName"] = user["userName"]?.DeepClone(),
        ["userLoginRoleId"] = Int(user, "userLoginRoleId") ?? 5, ["UserLoginRol"] = Str(user, "userLoginRole") ?? "Ecommerce", ["rolcode"] = "ECOM",
        ["contactId"] = Int(user, "contactId") ?? 0, ["accountId"] = Int(a, "accountId"), ["managerId"] = null, ["employeeId"] = 0,
        ["contactPhoneId"] = null, ["number"] = a["number"]?.DeepClone(), ["isGuest"] = Bool(user, "isGuest") ?? false,
        ["modifyListPrice"] = false, ["datebirthday"] = a["datebirthday"]?.DeepClone(), ["image"] = a["image"]?.DeepClone(),
        ["contactAddress_Name"] = null
    };
}

// ConfigMobile (Modelo/modelClient.cs): configuration and, for a user, the user's own records.
JsonObject ConfigMobile(int tenant, JsonObject? user) => new()
{
    ["ResultConfig"] = List("config", tenant),
    ["ResultCountry"] = ToArray(store.Rows("countries")),
    ["ResultEmployee"] = user == null ? null : Employee(user),
    ["ResultGender"] = ToArray(store.Rows("genders")),
    ["ResultEcommerceUser"] = user == null ? null : EcommerceUser(user),
    ["ResultBusiness"] = List("business", tenant),
    ["BusinessPromotionResult"] = List("businessPromotions", tenant),
    ["ResultCategories"] = List("categories", tenant),
    ["externalGuestId"] = user == null ? null : Str(AccountOf(user), "accountNumber")
};

JsonObject InfoSocial(bool isValidate, string status, JsonObject? user, int tenant) => new()
{
    ["status"] = status,
    ["isValidate"] = isValidate,
    ["Token"] = user == null ? null : NewToken(user),
    ["ResultEcommerce"] = user == null ? null : EcommerceUser(user),
    ["ResultConfig"] = user == null ? null : ConfigMobile(tenant, user)
};

// clienteModel in, account row out: a new account gets accountId, contactId, accountNumber and external_accountId.
JsonObject SaveAccount(JsonObject body)
{
    var existing = (Int(body, "accountId") ?? 0) > 0 ? AccountById(Int(body, "accountId")) : null;
    if (existing != null) { Merge(existing, body, "accountId", "contactId"); return existing; }
    var a = Clean(body);
    int id = store.NextId("accounts", "accountId");
    int contactId = Math.Max(store.NextId("accounts", "contactId"), store.NextId("users", "contactId"));
    a["accountId"] = id;
    a["contactId"] = contactId;
    a["primaryContactId"] = contactId;
    if (string.IsNullOrEmpty(Str(a, "accountNumber"))) a["accountNumber"] = id.ToString("D6");
    if (string.IsNullOrEmpty(Str(a, "external_accountId"))) a["external_accountId"] = (700000 + id).ToString();
    a["tenantId"] = Int(a, "tenantId") is int t && t > 1 ? t : DefaultTenant;
    a["accountTypeId"] = Int(a, "accountTypeId") is int ty && ty > 0 ? ty : 1;
    a["active"] = Bool(a, "active") ?? true;
    a["insertDateTime"] ??= Now();
    store.Table("accounts").Add(a);
    return a;
}

// userLogin in, new userLoginId out (or -1 when that user name is taken).
int CreateUser(JsonObject body)
{
    int tenant = Int(body, "tenantId") ?? DefaultTenant;
    var name = Str(body, "userName") ?? Str(body, "email");
    if (string.IsNullOrEmpty(name) || FindUser(name, tenant) != null) return -1;
    var u = Clean(body);
    foreach (var k in new[] { "usu", "pass" }) u.Remove(k);
    int id = store.NextId("users", "userLoginId");
    u["userLoginId"] = id;
    u["userName"] = name;
    u["tenantId"] = tenant;
    u["useractive"] = true;
    u["active"] = Bool(u, "active") ?? true;
    u["userLoginRoleId"] = Int(u, "userLoginRoleId") is int r && r > 0 ? r : 5;
    u["userLoginRole"] ??= "Ecommerce";
    u["insertDateTime"] ??= Now();
    var account = AccountOf(u);
    if (string.IsNullOrEmpty(Str(u, "external_userId"))) u["external_userId"] = Str(account, "external_accountId");
    if (account != null) account["userLoginId"] = id;
    store.Table("users").Add(u);
    return id;
}

// WishList (Modelo/IModels.cs) for one item of the catalogue.
JsonObject? WishListItem(JsonObject entry)
{
    var item = store.Find("items", "itemId", Int(entry, "itemId") ?? 0);
    if (item == null) return null;
    decimal price = Dec(item, "listPrice") ?? 0;
    decimal stock = (Dec(item, "Existencia") ?? 0) - (Dec(item, "Reserva") ?? 0);
    return new JsonObject
    {
        ["wishlistId"] = Int(entry, "wishlistId"),
        ["itemId"] = Int(item, "itemId"), ["code"] = item["code"]?.DeepClone(), ["name"] = item["name"]?.DeepClone(),
        ["listPrice"] = price, ["listPriceString"] = price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
        ["UMcode"] = item["UMcode"]?.DeepClone(), ["notes"] = item["notes"]?.DeepClone(), ["active"] = true,
        ["tenantId"] = Int(entry, "tenantId") ?? DefaultTenant, ["genCatalogoId"] = Int(item, "genCatalogoId") ?? 0,
        ["imageDefault"] = item["URLImagen"]?.DeepClone(), ["upcCode"] = item["upcCode"]?.DeepClone(),
        ["accountId"] = Int(entry, "accountId") ?? 0, ["allowSale"] = Bool(item, "allowSale") ?? true,
        ["baseItemUMId"] = Int(item, "baseItemUMId") ?? 0, ["Existencias"] = item["Existencia"]?.DeepClone(),
        ["Reserva"] = item["Reserva"]?.DeepClone(), ["outStocklb"] = stock <= 0, ["inStock"] = stock > 0, ["exclude"] = false,
        ["umsize"] = 1, ["itemExternalId"] = item["itemExternalId"]?.DeepClone(), ["Departamento"] = item["Departamento"]?.DeepClone(),
        ["Familia"] = item["Familia"]?.DeepClone(), ["Linea"] = item["Linea"]?.DeepClone(), ["SubLinea"] = item["SubLinea"]?.DeepClone(),
        ["minPrice"] = Dec(item, "minPrice") ?? 0
    };
}

// Orders: the header gets orderHeaderId and orderNumber, each line gets orderDetailId and its header's ids;
// the stock of each item goes down by the quantity ordered (and back up if the order is rolled back).
void MoveStock(IEnumerable<JsonObject> lines, int sign)
{
    foreach (var d in lines)
        if (store.Find("items", "itemId", Int(d, "itemId") ?? 0) is JsonObject item && Dec(item, "Existencia") is decimal e)
            item["Existencia"] = Math.Max(0, e - sign * (Dec(d, "quantity") ?? 0));
}
JsonObject SaveOrderHeader(JsonObject header, int? accountFallback)
{
    var h = Clean(header);
    int id = store.NextId("orderHeaders", "orderHeaderId");
    h["orderHeaderId"] = id;
    if (string.IsNullOrEmpty(Str(h, "orderNumber")) || Str(h, "orderNumber") == "0") h["orderNumber"] = (100000 + id).ToString();
    if ((Int(h, "accountId") ?? 0) == 0 && accountFallback != null) h["accountId"] = accountFallback;
    h["tenantId"] = Int(h, "tenantId") is int t && t > 1 ? t : DefaultTenant;
    h["insertDateTime"] ??= Now();
    store.Table("orderHeaders").Add(h);
    return h;
}
JsonObject SaveOrderLine(JsonObject line, JsonObject? header)
{
    var d = Clean(line);
    d["orderDetailId"] = store.NextId("orderDetails", "orderDetailId");
    if (header != null)
    {
        d["orderHeaderId"] = Int(header, "orderHeaderId");
        d["headerId"] = Int(header, "orderHeaderId");
        d["accountId"] = Int(header, "accountId");
        d["tenantId"] = Int(header, "tenantId");
    }
    d["insertDateTime"] ??= Now();
    store.Table("orderDetails").Add(d);
    return d;
}
// OrderInfo in (Header, ListDetail, CustomerInfo, paymentType...): stores the order, or with pay_order=False rolls it back.
JsonObject? SaveOrderInfo(JsonObject body, bool pay)
{
    if (body["Header"] is not JsonObject header) return null;
    var lines = (body["ListDetail"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new();
    int? accountId = Int(body["CustomerInfo"] as JsonObject, "accountId");
    if (!pay)
    {
        var old = store.Find("orderHeaders", "orderHeaderId", Int(header, "orderHeaderId") ?? 0);
        if (old == null) { old = SaveOrderHeader(header, accountId); }
        else if (Bool(old, "pay_order") != false) MoveStock(store.Rows("orderDetails").Where(d => Int(d, "orderHeaderId") == Int(old, "orderHeaderId")), -1);
        old["pay_order"] = false;
        old["TransactionResponseMessage"] ??= "Transacción revertida";
        old["modifyDateTime"] = Now();
        return old;
    }
    var h = SaveOrderHeader(header, accountId);
    h["paymentType"] = body["paymentType"]?.DeepClone();
    h["payment_reference_number"] = body["payment_reference_number"]?.DeepClone();
    var saved = lines.Select(l => SaveOrderLine(l, h)).ToList();
    MoveStock(saved, +1);
    var answer = Copy(body);
    answer["Header"] = Copy(h);
    answer["ListDetail"] = ToArray(saved);
    return answer;
}

// InfoItems (Helpers/FillList.CatalogDownload.cs): the catalogue as one answer. Items carry the vw_itemByTenant names and
// also the ordenModel names that differ (DepartamentoId, priority, UrlImage, imageDefault, unitPrice, inStock).
JsonObject InfoItems(int tenant, int accountId)
{
    var account = AccountById(accountId);
    int? category = Int(account, "accountCategoryId");
    var catalog = ByTenant("catalog", tenant).ToList();
    var items = new JsonArray();
    foreach (var i in ByTenant("items", tenant))
    {
        var o = Copy(i);
        var c = catalog.FirstOrDefault(x => Int(x, "genCatalogoId") == Int(i, "genCatalogoId"));
        o["Departamento"] ??= c?["Departamento"]?.DeepClone();
        o["genDepartamentoId"] ??= Int(c, "genDepartamentoId");
        o["DepartamentoId"] = Int(o, "genDepartamentoId") ?? 0;
        o["activeDepartamento"] ??= Bool(c, "activeDepartamento") ?? true;
        o["priority"] = Int(c, "priority") ?? 10000;
        o["UrlImage"] = o["URLImagen"]?.DeepClone();
        o["imageDefault"] = o["URLImagen"]?.DeepClone();
        o["FotoProducto"] ??= "";  // the picture in base64 (vw_itemByTenant); the seed has pictures by URL only
        o["unitPrice"] = o["listPrice"]?.DeepClone();
        o["inStock"] = (Dec(i, "Existencia") ?? 0) - (Dec(i, "Reserva") ?? 0);
        o["attribute"] ??= new JsonArray();
        items.Add(o);
    }
    // A price or promotion row is for one account, for one account category, or (neither set) for everyone.
    bool ForAccount(JsonObject x)
    {
        if (Int(x, "accountId") is int a && a != 0) return a == accountId;
        if (Int(x, "accountCategoryId") is int cat && cat != 0) return cat == category;
        return true;
    }
    return new JsonObject
    {
        ["ResultItems"] = items,
        ["ResultPriceList"] = ToArray(ByTenant("priceList", tenant).Where(ForAccount)),
        ["ResultPromotions"] = ToArray(ByTenant("promotions", tenant).Where(ForAccount)),
        ["ResultExclude"] = ToArray(ByTenant("excludes", tenant).Where(x => Int(x, "accountId") == accountId)),
        ["ResultCustomFields"] = List("customFields", tenant),
        ["ResultImages"] = List("images", tenant),
        ["ResultCatalogo"] = ToArray(catalog),
        ["ResultUM"] = List("units", tenant)
    };
}

DateTime? ParseDate(string? s)
{
    string[] formats = { "MM/dd/yyyy", "M/d/yyyy", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss" };
    return DateTime.TryParseExact(s, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d)
        ? d : DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d) ? d : null;
}
JsonArray Delta(string table, int tenant, string? since)
{
    var from = ParseDate(since);
    return ToArray(ByTenant(table, tenant).Where(x => from == null
        || (ParseDate(Str(x, "modifyDateTime")) ?? ParseDate(Str(x, "insertDateTime")) ?? DateTime.MaxValue) >= from));
}

// ---------- Login and users ----------
app.MapGet("/Suppliapi/Login/AuthenticateEcommerce", (HttpRequest r) =>
{
    if (!AuthenticationHeaderValue.TryParse(r.Headers.Authorization, out var h) || !Same(h.Scheme, "Basic") || h.Parameter == null)
        return Results.Unauthorized();
    string phrase;
    try { phrase = Encoding.UTF8.GetString(Convert.FromBase64String(h.Parameter)); } catch (FormatException) { return Results.Unauthorized(); }
    int colon = phrase.IndexOf(':');
    string name = colon < 0 ? phrase : phrase[..colon], password = colon < 0 ? "" : phrase[(colon + 1)..];
    return store.Write(() =>
    {
        var user = FindUser(name, Tenant(r));
        if (user == null) return J("0");          // the app reads "0" as unknown user
        if (Str(user, "password") != password) return J("1");   // and "1" as wrong password
        return J(NewToken(user));
    });
});

app.MapGet("/Suppliapi/EcommerceUsers/GetEcommerceInfo", (HttpRequest r) => store.Read(() =>
{
    var user = FindUser(Q(r, "userName"), Tenant(r));
    bool ok = user != null && PasswordOk(user, Q(r, "password"), Q(r, "providerName"));
    return J(ConfigMobile(Tenant(r), ok ? user : null));
}));

app.MapGet("/Suppliapi/Login/GetEmployeeInfo", (HttpRequest r) => store.Read(() =>
    J(ConfigMobile(Tenant(r), UserById(QI(r, "userLoginId"))))));

foreach (var path in new[] { "/Suppliapi/EcommerceUsers/GetEcommerceLogin", "/Suppliapi/EcommerceUsers/GetSocialEcommerceLogin" })
    app.MapGet(path, (HttpRequest r) => store.Read(() =>
    {
        var user = FindUser(Q(r, "userName"), Tenant(r));
        return user != null && PasswordOk(user, Q(r, "password"), Q(r, "providerName")) ? J(EcommerceUser(user)) : Results.NotFound();
    }));

foreach (var path in new[] { "/Suppliapi/Login/ValidateExistSocialUserLogin", "/Suppliapi/Login/GetExistEcommerceUserLogin" })
    app.MapGet(path, (HttpRequest r) => store.Read(() =>
    {
        var user = FindUser(Q(r, "username"), Tenant(r));
        var list = new JsonArray();
        if (user != null && PasswordOk(user, Q(r, "pass"), Q(r, "providerName"))) list.Add(UserLogin(user));
        return J(list);
    }));

app.MapGet("/Suppliapi/Login/GetExistUserLogin", (HttpRequest r) => store.Read(() =>
{
    var user = store.Rows("users").FirstOrDefault(u => Same(Str(u, "userName"), Q(r, "username")) || Same(Str(u, "email"), Q(r, "username")));
    return user != null && Str(user, "password") == Q(r, "pass") ? J(UserLogin(user)) : Results.NotFound();
}));

app.MapGet("/Suppliapi/Login/GetUserByEmailAndTenant", (HttpRequest r) => store.Read(() =>
{
    var user = ByTenant("users", Tenant(r)).FirstOrDefault(u => Same(Str(u, "email"), Q(r, "email")) || Same(Str(u, "userName"), Q(r, "email")));
    return user == null ? Results.NotFound() : J(new JsonObject { ["ResultUser"] = UserLogin(user), ["ResultEmployee"] = Employee(user) });
}));

app.MapGet("/Suppliapi/Login/CheckMailUser", (HttpRequest r) => store.Read(() => J(FindUser(Q(r, "email"), Tenant(r)) != null)));

// isValidate true: the e-mail is free, the app creates the user; false: it exists and the app logs it in.
app.MapGet("/Suppliapi/Login/CheckMailUserSocial", (HttpRequest r) => store.Write(() =>
{
    var user = FindUser(Q(r, "email"), Tenant(r));
    return J(user == null ? InfoSocial(true, "Correo disponible", null, Tenant(r)) : InfoSocial(false, "El correo ya está registrado", user, Tenant(r)));
}));

app.MapGet("/Suppliapi/Login/GetInfoBySocialNetwork", (HttpRequest r) => store.Write(() =>
{
    var id = Q(r, "id");
    var user = string.IsNullOrEmpty(id) ? null : ByTenant("users", Tenant(r))
        .FirstOrDefault(u => Str(u, "facebookClientId") == id || Str(u, "googleClientId") == id);
    return user == null ? J(null) : J(InfoSocial(true, "OK", user, Tenant(r)));   // null: unknown, the app then signs the user up
}));

app.MapPost("/Suppliapi/userLogin/CreateUserLoginEcommerce", async (HttpRequest r) =>
{
    var body = await Body(r);
    return body == null ? Results.BadRequest() : store.Write(() => J(CreateUser(body)));
});

app.MapPost("/Suppliapi/userLogin/UpdateLogin", async (HttpRequest r) =>
{
    var body = await Body(r);
    return store.Write(() =>
    {
        var user = UserById(Int(body, "userLoginId"));
        if (user == null || body == null) return Results.NotFound();
        // The app posts its whole local userLogin, where unset flags read false: only these fields are taken.
        foreach (var k in new[] { "lastLoginDateTime", "facebookClientId", "facebookMail", "googleClientId", "googleMail", "tourIsEnded",
                                  "serialNumber", "deviceName", "model", "brand", "os", "typeDevice" })
            if (body[k] != null) user[k] = body[k]!.DeepClone();
        user["modifyDateTime"] = Now();
        return J(UserLogin(user));
    });
});

// The app takes a null answer as saved (ProfilePageModel), so a saved profile answers JSON null.
app.MapPost("/Suppliapi/userLogin/UpdateEmployee", async (HttpRequest r) =>
{
    var body = await Body(r);
    return store.Write(() =>
    {
        var user = UserById(Int(body, "userLoginId"));
        var account = AccountById(Int(body, "accountId")) ?? (user != null ? AccountOf(user) : null);
        if (account == null || body == null) return J("Usuario no encontrado");
        foreach (var k in new[] { "name", "lastName", "email", "emailAlt", "number", "contactGenderId", "addressLine", "addressLine2",
                                  "addressLine3", "postalCode", "image", "datebirthday", "latitude", "longitude" })
            if (body[k] != null) account[k] = body[k]!.DeepClone();
        account["modifyDateTime"] = Now();
        return J(null);
    });
});

app.MapGet("/Suppliapi/userLogin/DeleteUserLoginEcommerce", (HttpRequest r) => store.Write(() =>
{
    var users = store.Table("users");
    var gone = users.OfType<JsonObject>().Where(u => Same(Str(u, "email"), Q(r, "email")) || Same(Str(u, "userName"), Q(r, "email"))).ToList();
    foreach (var u in gone) users.Remove(u);
    return J(gone.Count);
}));

app.MapGet("/Suppliapi/userLogin/SendEmailCodeValidate", (HttpRequest r) => store.Write(() =>
{
    var user = FindUser(Q(r, "email"), Tenant(r));
    if (user == null) return J("");
    var code = NewCode();
    Email(Q(r, "email"), "Código de verificación", $"Su código de verificación es {code}", "validation-code");
    return J(code);
}));

// Empty answer = changed (ChangePasswordPageModel, RecoveryAccountPageModel).
app.MapPost("/Suppliapi/userLogin/UpdatePassword", (HttpRequest r) => store.Write(() =>
{
    var user = UserById(QI(r, "userLoginId"));
    var password = Q(r, "password");
    if (user == null) return J("Usuario no encontrado");
    if (string.IsNullOrEmpty(password)) return J("Contraseña vacía");
    user["password"] = password;
    user["lastPasswordReset"] = Now();
    Email(Str(user, "email"), "Contraseña cambiada", "La contraseña de su cuenta fue cambiada.", "password-changed");
    return J("");
}));

// Sign-up (CreationFormPageModel RegisterCommand): the request is kept; isValidate says the e-mail is free.
app.MapPost("/Suppliapi/userLogin/CreateRequestUserEcommerce", async (HttpRequest r) =>
{
    var body = await Body(r) ?? new JsonObject();
    return store.Write(() =>
    {
        bool free = FindUser(Str(body, "email"), Int(body, "tenantId") ?? DefaultTenant) == null;
        var req = Clean(body);
        req["eUserRequestDemoId"] = store.NextId("signupRequests", "eUserRequestDemoId");
        store.Table("signupRequests").Add(req);
        return J(new JsonObject { ["status"] = free ? "OK" : "El correo ya está registrado", ["isValidate"] = free });
    });
});

// Sign-up with an e-mailed code (CreationFormPageModel.RegisterUser): the account is made now, the user on confirmation.
app.MapPost("/Suppliapi/userLogin/RequestUserEcommerce", async (HttpRequest r) =>
{
    var body = await Body(r) ?? new JsonObject();
    return store.Write(() =>
    {
        var req = body["userRequestDemo"] as JsonObject ?? new JsonObject();
        var customer = body["customerInfo"] as JsonObject ?? new JsonObject();
        var email = Str(req, "email") ?? Str(customer, "email");
        if (FindUser(email, Int(req, "tenantId") ?? DefaultTenant) != null)
            return J(new JsonObject { ["status"] = "El correo ya está registrado", ["isValidate"] = false });
        var account = SaveAccount(customer);
        var code = NewCode();
        var row = Clean(req);
        row["eUserRequestDemoId"] = store.NextId("signupRequests", "eUserRequestDemoId");
        row["code"] = code;
        row["accountId"] = Int(account, "accountId");
        store.Table("signupRequests").Add(row);
        Email(email, "Código de verificación", $"Su código de verificación es {code}", "signup-code");
        return J(new JsonObject { ["status"] = "OK", ["isValidate"] = true, ["code"] = code, ["customerInfo"] = Copy(account) });
    });
});

app.MapPost("/Suppliapi/userLogin/ConfirmEmailRequestDemo", async (HttpRequest r) =>
{
    var body = await Body(r) ?? new JsonObject();
    return store.Write(() =>
    {
        var userInfo = body["userInfo"] as JsonObject;
        var email = Str(userInfo, "email") ?? Str(body["userRequestDemo"] as JsonObject, "email");
        var req = store.Rows("signupRequests").LastOrDefault(x => Same(Str(x, "email"), email) && Str(x, "code") != null);
        var account = AccountById(Int(req, "accountId")) ?? (body["customerInfo"] is JsonObject c ? SaveAccount(c) : null);
        if (userInfo == null || account == null) return J(0);
        var u = Copy(userInfo);
        u["contactId"] = Int(account, "contactId");
        int id = CreateUser(u);
        return J(Math.Max(id, 0));
    });
});

// ---------- configuration and reference data ----------
app.MapGet("/Suppliapi/vw_Config/GetConfig", (HttpRequest r) => store.Read(() =>
    J(new JsonObject { ["ResultConfig"] = List("config", Tenant(r)), ["ResultCountry"] = ToArray(store.Rows("countries")) })));
app.MapGet("/Suppliapi/Delta/GetDeltaGeneralConfig", (HttpRequest r) => store.Read(() => J(Delta("config", Tenant(r), Q(r, "lastSyncDate")))));
app.MapGet("/Suppliapi/vw_Config/GetTariffs", (HttpRequest r) => store.Read(() =>
{
    var list = List("tariffs", Tenant(r));
    foreach (var t in list.OfType<JsonObject>()) t["customPrices"] ??= new JsonArray();
    return J(list);
}));
app.MapGet("/Suppliapi/vw_Config/GetSucursal", (HttpRequest r) => store.Read(() => J(List("branches", Tenant(r)))));
app.MapGet("/Suppliapi/intUrlWebServices/GetEquivalencia", (HttpRequest r) => store.Read(() => J(List("equivalences", Tenant(r)))));
app.MapGet("/Suppliapi/intUrlWebServices/GetParameterUrl", (HttpRequest r) => store.Read(() => J(List("webServiceParams", Tenant(r)))));
// urlBase "{self}" is this server's own address, so the app's ERP order post (module type 4) comes back here.
app.MapGet("/Suppliapi/intUrlWebServices/GetUrl", (HttpRequest r) => store.Read(() =>
{
    var self = $"{r.Scheme}://{r.Host}";
    var list = List("webServices", Tenant(r));
    foreach (var w in list.OfType<JsonObject>())
        if (Str(w, "urlBase") is string b) w["urlBase"] = b.Replace("{self}", self);
    return J(list);
}));
app.MapGet("/Suppliapi/CustomField/GetCustomField", (HttpRequest r) => store.Read(() => J(List("customFields", Tenant(r)))));
app.MapGet("/Suppliapi/Currency/GetCurrency", (HttpRequest r) => store.Read(() => J(List("currencyRates", Tenant(r)))));
app.MapGet("/Suppliapi/Delta/GetDeltaCurrency", (HttpRequest r) => store.Read(() => J(Delta("currencyRates", Tenant(r), Q(r, "lastSyncDate")))));
app.MapGet("/Suppliapi/Currency/GetGenCurrency", (HttpRequest r) => store.Read(() => J(ToArray(store.Rows("currencies")))));
app.MapGet("/Suppliapi/PaymentGateway/GetPaymentGatewayByTenant", (HttpRequest r) => store.Read(() => J(List("paymentGateways", Tenant(r)))));
app.MapGet("/Suppliapi/Promotions/GetPromotionsByItem", (HttpRequest r) => store.Read(() => J(List("promotions", Tenant(r)))));
app.MapGet("/Suppliapi/vw_Catalogo/GetCatalogoWithoutImage", (HttpRequest r) => store.Read(() => J(List("catalog", Tenant(r)))));
app.MapGet("/Suppliapi/Delta/GetDeltaArbolCatalogo", (HttpRequest r) => store.Read(() => J(Delta("catalog", Tenant(r), Q(r, "lastSyncDate")))));
app.MapGet("/Suppliapi/Delta/GetDeltaDepartamentos", (HttpRequest r) => store.Read(() => J(Delta("departments", Tenant(r), Q(r, "lastSyncDate")))));
app.MapGet("/Suppliapi/item/GetProductsAttributes", (HttpRequest r) => store.Read(() => J(InfoItems(Tenant(r), QI(r, "accountId") ?? 0))));

// ---------- accounts, addresses, devices, logs, e-mails ----------
app.MapPost("/Suppliapi/account/PostAccount", async (HttpRequest r) =>
{
    var body = await Body(r);
    return body == null ? Results.BadRequest() : store.Write(() => J(Copy(SaveAccount(body))));
});
app.MapPost("/Suppliapi/account/PostAccounts", async (HttpRequest r) =>
{
    var body = await Body(r);
    return store.Write(() =>
    {
        var account = AccountById(Int(body, "accountId"));
        if (account == null || body == null) return Results.NotFound();
        // The app's account class has many fields it leaves unset (active reads false): only these are taken.
        foreach (var k in new[] { "image", "inShoppingCar" })
            if (body[k] != null) account[k] = body[k]!.DeepClone();
        account["modifyDateTime"] = Now();
        return J(Copy(account));
    });
});
app.MapGet("/Suppliapi/account/SendEmailNewAccount", (HttpRequest r) => store.Write(() =>
{
    Email(Q(r, "email"), $"Bienvenido a {TenantName(Tenant(r))}", "Su cuenta fue creada.", "new-account");
    return J("OK");
}));
app.MapGet("/Suppliapi/account/SendEmail", (HttpRequest r) => store.Write(() =>
{
    Email(Q(r, "email"), Q(r, "subject") ?? "", Q(r, "body") ?? "", "message");
    return J("OK");
}));

app.MapGet("/Suppliapi/contactAddress/GetAddress", (HttpRequest r) => store.Read(() =>
    J(ToArray(ByTenant("addresses", Tenant(r)).Where(a => Int(a, "contactId") == QI(r, "contactId") && Bool(a, "active") != false)))));
app.MapPost("/Suppliapi/contactAddress/PostAddress", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    body["active"] = Bool(body, "active") ?? true;
    if (Int(body, "tenantId") is not int t || t <= 1) body["tenantId"] = DefaultTenant;
    if (Str(body, "insertDateTime") is null or "0001-01-01 00:00:00") body["insertDateTime"] = Now();
    return store.Write(() => J(Copy(store.Upsert("addresses", body, "contactAddressId"))));
});
app.MapGet("/Suppliapi/contactAddress/DeleteAddress", (HttpRequest r) => store.Write(() =>
{
    var a = store.Find("addresses", "contactAddressId", QI(r, "contactAddressId") ?? 0);
    if (a == null) return Results.NotFound();
    a["active"] = false;
    a["modifyDateTime"] = Now();
    return J(Copy(a));
}));

app.MapPost("/Suppliapi/AppDevice/PostDevice", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    return store.Write(() =>
    {
        var old = store.Find("devices", "appDeviceId", Int(body, "appDeviceId") ?? 0)
                  ?? store.Rows("devices").FirstOrDefault(d => Int(d, "userLoginId") == Int(body, "userLoginId")
                         && Int(d, "tenantId") == Int(body, "tenantId") && Str(d, "serialNumber") == Str(body, "serialNumber"));
        if (old == null) return J(Copy(store.Insert("devices", body, "appDeviceId")));
        Merge(old, body, "appDeviceId");
        old["modifyDateTime"] = Now();
        return J(Copy(old));
    });
});
app.MapPost("/Suppliapi/LogVisitSalesRep/postGenGPSData", async (HttpRequest r) =>
{
    var body = await Body(r);
    return body == null ? Results.BadRequest() : store.Write(() => J(Copy(store.Insert("gpsLogs", body, "genGPSDataId"))));
});
app.MapPost("/Suppliapi/LogVisitSalesRep/postAccountLogXref", async (HttpRequest r) =>
{
    var body = await Body(r);
    return body == null ? Results.BadRequest() : store.Write(() => J(Copy(store.Insert("accountLogs", body, "accountLogXrefId"))));
});

// ---------- wish list ----------
app.MapGet("/Suppliapi/item/GetWishList", (HttpRequest r) => store.Read(() =>
    J(new JsonArray(ByTenant("wishList", Tenant(r))
        .Where(w => Int(w, "accountId") == QI(r, "accountId") && Bool(w, "active") != false)
        .Select(WishListItem).Where(x => x != null).Select(x => (JsonNode?)x).ToArray()))));
app.MapPost("/Suppliapi/item/PostWishtList", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    int itemId = Int(body, "itemId") ?? Int(body, "item_id") ?? 0;
    int accountId = Int(body, "accountId") ?? 0;
    int tenant = Int(body, "tenantId") ?? Int(body, "tenant_id") ?? DefaultTenant;
    return store.Write(() =>
    {
        if (store.Find("items", "itemId", itemId) == null) return Results.NotFound();
        var row = store.Rows("wishList").FirstOrDefault(w => Int(w, "itemId") == itemId && Int(w, "accountId") == accountId && Int(w, "tenantId") == tenant);
        if (row == null)
            row = store.Insert("wishList", new JsonObject
            {
                ["accountId"] = accountId, ["itemId"] = itemId, ["tenantId"] = tenant, ["active"] = true,
                ["createdById"] = Int(body, "createdById") ?? 0, ["insertDateTime"] = Now()
            }, "wishlistId");
        else { row["active"] = true; row["modifyDateTime"] = Now(); }
        return J(WishListItem(row));
    });
});
app.MapGet("/Suppliapi/item/DeleteWishList", (HttpRequest r) => store.Write(() =>
{
    var rows = ByTenant("wishList", Tenant(r)).Where(w => Int(w, "itemId") == QI(r, "itemId") && Int(w, "accountId") == QI(r, "accountId")).ToList();
    foreach (var w in rows) { w["active"] = false; w["modifyDateTime"] = Now(); }
    return J(rows.Count > 0 ? "OK" : "");
}));

// ---------- orders ----------
app.MapGet("/Suppliapi/Order/GetAllOrdersByAccount", (HttpRequest r) => store.Read(() =>
{
    var headers = ByTenant("orderHeaders", Tenant(r)).Where(h => Int(h, "accountId") == QI(r, "accountId")).ToList();
    var ids = headers.Select(h => Int(h, "orderHeaderId")).ToHashSet();
    return J(new JsonObject
    {
        ["header"] = ToArray(headers),
        ["detail"] = ToArray(store.Rows("orderDetails").Where(d => ids.Contains(Int(d, "orderHeaderId"))))
    });
}));
app.MapPost("/Suppliapi/Order/SendTransaction", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    bool pay = !string.Equals(Q(r, "pay_order"), "false", StringComparison.OrdinalIgnoreCase);
    return store.Write(() => SaveOrderInfo(body, pay) is JsonObject o ? J(o) : Results.BadRequest());
});
app.MapPost("/Suppliapi/Order/SendOrder", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    return store.Write(() => SaveOrderInfo(body, true) is JsonObject o ? J(o["Header"]!.DeepClone()) : Results.BadRequest());
});
app.MapPost("/Suppliapi/orderHeader/UpdateOrderHeader", async (HttpRequest r) =>
{
    var body = await Body(r);
    return store.Write(() =>
    {
        var h = store.Find("orderHeaders", "orderHeaderId", Int(body, "orderHeaderId") ?? 0);
        if (h == null || body == null) return Results.NotFound();
        Merge(h, body, "orderHeaderId", "orderNumber", "pay_order");
        h["modifyDateTime"] = Now();
        return J(Copy(h));
    });
});
app.MapPost("/Suppliapi/orderHeader/PostorderHeader", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    return store.Write(() => J(Copy(store.Find("orderHeaders", "orderHeaderId", Int(body, "orderHeaderId") ?? 0) != null
        ? store.Upsert("orderHeaders", body, "orderHeaderId") : SaveOrderHeader(body, null))));
});
app.MapPost("/Suppliapi/orderDetail/PostorderDetail", async (HttpRequest r) =>
{
    var body = await Body(r);
    if (body == null) return Results.BadRequest();
    return store.Write(() =>
    {
        var header = store.Find("orderHeaders", "orderHeaderId", Int(body, "orderHeaderId") ?? 0);
        var d = SaveOrderLine(body, header);
        MoveStock(new[] { d }, +1);
        return J(Copy(d));
    });
});
// The order's e-mail: its lines and total, to the address given or the order's own.
void OrderEmail(JsonObject h, string? to, string? subject)
{
    var lines = store.Rows("orderDetails").Where(d => Int(d, "orderHeaderId") == Int(h, "orderHeaderId"))
        .Select(d => $"{Str(d, "quantity")} x {Str(d, "itemName") ?? Str(d, "itemCode")} = {Str(d, "totalAmount")}");
    Email(to ?? Str(h, "emailTo"), string.IsNullOrEmpty(subject) ? $"Orden #{Str(h, "orderNumber")}" : subject, string.Join("\n", lines.Append($"Total: {Str(h, "totalAmount")}")), "order");
}
app.MapGet("/Suppliapi/Order/SendEmail", (HttpRequest r) => store.Write(() =>
{
    var h = store.Find("orderHeaders", "orderHeaderId", QI(r, "orderHeaderId") ?? 0);
    if (h == null) return J(0);
    OrderEmail(h, Q(r, "email"), Q(r, "subject"));
    return J(1);
}));
// The order as the ERP's order service takes it (OrderContracts, the app's SyncFirstTime.BELNERENOrders), from what the server holds.
JsonObject ErpOrder(JsonObject h) => new()
{
    ["ID"] = h["orderNumber"]?.DeepClone(), ["cAccountId"] = Int(AccountById(Int(h, "accountId")), "external_accountId") ?? 0,
    ["email"] = h["emailTo"]?.DeepClone(), ["memo"] = h["memo"]?.DeepClone(),
    ["OrderItemXrefContracts"] = new JsonArray(store.Rows("orderDetails").Where(d => Int(d, "orderHeaderId") == Int(h, "orderHeaderId"))
        .Select((d, i) => (JsonNode?)new JsonObject
        {
            ["lineNumber"] = i + 1, ["cItemId"] = Int(d, "external_itemId") ?? 0, ["quantity"] = d["quantity"]?.DeepClone(),
            ["unitPrice"] = d["price"]?.DeepClone(), ["misc1Txt"] = d["itemName"]?.DeepClone()
        }).ToArray())
};
// The card gateway's 3-D Secure result, posted to the MerchantResponseURL the app names (BACHelper: URLRESPONSEBAC + tenant).
// Approved, it is recorded on the order as the app records an approved Amex payment: reference, status, the ERP order
// (when the tenant has the ERP's order service, module type 4) and the order's e-mail; declined, the order stays unpaid.
// Then the browser goes on to finish_gateway.php, which the app's confirmation screen watches for.
app.MapPost("/SendTransaction/AuthorizacionConfirm", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    return store.Write(() =>
    {
        var h = ByTenant("orderHeaders", Tenant(r)).LastOrDefault(o => Str(o, "orderNumber") == f["OrderID"].ToString());
        bool ok = h != null && f["ResponseCode"] == "1" && f["ReasonCode"] == "1";
        if (ok)
        {
            h!["TransactionReferenceNumber"] = f["ReferenceNo"].ToString();
            h["TransactionResponseMessage"] = f["ReasonCodeDesc"].ToString();
            h["orderStatusId"] = 1;
            if (ByTenant("webServices", Tenant(r)).Any(w => Int(w, "intUrlModuleTypeId") == 4) && Erp.SaveOrder(store, ErpOrder(h)) is int erp and > 0)
            {
                h["impOrderId"] = erp;
                h["externalOrderId"] = erp.ToString();
            }
            h["modifyDateTime"] = Now();
            OrderEmail(h, null, null);
        }
        return Results.Redirect($"/PGServiceXML/finish_gateway.php?ReferenceNumber={f["ReferenceNo"]}&authorized={(ok ? 1 : 0)}&settle={(ok ? 1 : 0)}&ResponseCode={(ok ? "00" : f["OriginalResponseCode"])}");
    });
});
// Invoices and receivables that the Pagadito screen posts after a paid order.
void MapPostRecord(string path, string table, string idField, Action<JsonObject>? fill = null) =>
    app.MapPost(path, async (HttpRequest r) =>
    {
        var body = await Body(r);
        if (body == null) return Results.BadRequest();
        return store.Write(() => { var row = store.Insert(table, body, idField); fill?.Invoke(row); return J(Copy(row)); });
    });
MapPostRecord("/Suppliapi/Invoices/PostInvoiceHeader", "invoiceHeaders", "invoicesHeaderId",
    row => { if (string.IsNullOrEmpty(Str(row, "invoicesNumber"))) row["invoicesNumber"] = (500000 + Int(row, "invoicesHeaderId")!.Value).ToString(); });
MapPostRecord("/Suppliapi/InvoicesDetail/PostInvoiceDetail", "invoiceDetails", "invoicesDetailId");
MapPostRecord("/Suppliapi/cxcTransaccionesH/PostTrasaccionesH", "cxcHeaders", "cxcTransaccionesHId",
    row => { row["CodigoCXC"] ??= "CXC-" + Int(row, "cxcTransaccionesHId"); row["FechaTransaccion"] ??= Now(); });
MapPostRecord("/Suppliapi/cxcTransaccionesD/PostTrasaccionesD", "cxcDetails", "cxcTransaccionesDId");

// ---------- stand-ins outside the API host ----------
Erp.Map(app, store, J);
Gateways.Map(app, store);
Lists.Map(app, store, J);

// ---------- looking at what the server holds (not part of the app's API) ----------
app.MapGet("/", () => Results.Text("Renmetor replacement server (not the real backend). See /_stub/emails, /_stub/tables, /_stub/tables/{name}.\n"));
app.MapGet("/_stub/emails", () => store.Read(() => J(ToArray(store.Rows("emails")))));
app.MapGet("/_stub/tables", () => store.Read(() => J(new JsonArray(store.TableNames().Select(n => (JsonNode?)n).ToArray()))));
app.MapGet("/_stub/tables/{name}", (string name) => store.Read(() => J(ToArray(store.Rows(name)))));
// Changes one configuration value (vw_Config code), as the back office would; Delta/GetDeltaGeneralConfig then reports it.
app.MapPost("/_stub/config", (HttpRequest r) => store.Write(() =>
{
    var row = ByTenant("config", Tenant(r)).FirstOrDefault(c => Str(c, "code") == Q(r, "code"));
    if (row == null) return Results.NotFound();
    row["parameter"] = Q(r, "parameter") ?? "";
    row["modifyDateTime"] = Now();
    return J(Copy(row));
}));

app.Run();
