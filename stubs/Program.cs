// Stand-in for the point-of-sale REST backend, which is not part of this project and can't be
// had here. It is a small database server held in memory: tables per database name, with named
// columns in a fixed order, id numbered from 1 as rows are added, and every other value kept as
// text. It answers the routes that the desktop client calls, from what it has stored.
//   dotnet run --project stubs -- --urls http://127.0.0.1:5080 [--key KEY] [--seed FILE]
// It loads the demo database from seed.json when it starts. Without the right x-api-key header
// (by default the ApiKey that the client ships with) every request is refused.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

// Each request first goes through one middleware. A wrong x-api-key is refused with 401 before
// anything else runs. Otherwise the handler runs under a one-slot semaphore, so only one request
// touches the store at a time. A StoreException becomes its own status code, and any other
// exception becomes 400; both are sent as a JSON body with success false. Read routes keep the
// rows that match every query value other than databasename and tablename. Write routes parse the
// JSON body and call Store and Table, which throw on an unknown table or column.
var app = WebApplication.CreateBuilder(args).Build();
string apiKey = app.Configuration["key"] ?? "YOUR_API_KEY";
string seed = app.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var store = new Store(JsonNode.Parse(File.ReadAllText(seed)).AsObject());
var gate = new SemaphoreSlim(1);

app.Use(async (context, next) =>
{
    if (context.Request.Headers["x-api-key"] != apiKey)
    {
        context.Response.StatusCode = 401;
        await context.Response.WriteAsJsonAsync(new { success = false, message = "Invalid or missing API key" });
        return;
    }
    await gate.WaitAsync();
    try
    {
        await next();
    }
    catch (Exception ex)
    {
        context.Response.StatusCode = ex is StoreException failure ? failure.Status : 400;
        await context.Response.WriteAsJsonAsync(new { success = false, message = ex.Message });
    }
    finally
    {
        gate.Release();
    }
});

// Reads: the rows of a table that match every query value other than the database and table names.
foreach (var (path, replyKey) in new[]
{
    ("/api/viewtables", "rows"), ("/api/stock/fetchall", "data"), ("/api/stock/barcode", "items"),
    ("/api/stock/getstock", "items"), ("/api/sales/getsallsales", "data"), ("/api/sales/gethelditems", "data"),
    ("/api/sales/getinvoice", "data"), ("/api/stock/stockhistory/productdb", "data"),
})
{
    app.MapGet(path, (HttpRequest request) => new Dictionary<string, object> { [replyKey] = Select(request).ToList() });
}

app.MapGet("/api/sales/getsalesdata", (HttpRequest request) => new
{
    success = true,
    items = Select(request).Select(row => new
    {
        productName = row["productName"]?.ToString(),
        unitQty = double.Parse(row["unitQty"]?.ToString() ?? "0", CultureInfo.InvariantCulture),
    }).ToList(),
});

app.MapPost("/api/insertdata", async (HttpRequest request) =>
{
    var body = await Body(request);
    int id = store.Get((string)(body["databasename"] ?? body["dbsource"]), (string)body["tablename"]).Insert(body["data"].AsObject());
    return new { success = true, insertId = id };
});

app.MapPost("/api/createtables", async (HttpRequest request) =>
{
    var body = await Body(request);
    foreach (var table in body["tables"].AsArray())
    {
        var columns = ((string)table["fields"]).Split(',').Select(field => field.Trim().Split(' ')[0]);
        store.Create((string)body["databasename"], (string)table["name"], columns);
    }
    return new { success = true, message = "Tables created" };
});

app.MapPost("/api/deletetable", async (HttpRequest request) =>
{
    var body = await Body(request);
    store.Drop((string)body["databasename"], (string)body["tablename"]);
    return new { success = true, message = "Table deleted" };
});

app.MapPut("/api/login/desktoplogin/userupdate", async (HttpRequest request) =>
{
    var body = await Body(request);
    var match = new Dictionary<string, string> { ["username"] = (string)body["username"] };
    return Updated(store.Get((string)body["databasename"], "login").Update(match, body["updates"].AsObject()), "User");
});

app.MapPut("/api/stock", async (HttpRequest request) =>
{
    var body = await Body(request);
    var match = new Dictionary<string, string> { ["branch"] = (string)body["branch"], ["productName"] = (string)body["productName"] };
    return Updated(store.Get((string)body["databasename"], (string)body["table"]).Update(match, body["updateData"].AsObject()), "Product");
});

app.MapPost("/api/sales", async (HttpRequest request) =>
{
    var body = await Body(request);
    var table = store.Get((string)body["databasename"], (string)body["tablename"]);
    foreach (var item in body["salesItems"].AsArray())
    {
        table.Insert(item.AsObject());
    }
    return new { success = true };
});

app.MapDelete("/api/deleteitems", async (HttpRequest request) =>
{
    var body = await Body(request);
    var match = new Dictionary<string, string> { ["invoiceNo"] = (string)body["invoiceNo"] };
    return new { success = true, deleted = store.Get((string)body["databasename"], (string)body["tablename"]).Delete(match) };
});

app.MapPost("/api/stock/bincard", async (HttpRequest request) =>
{
    var body = await Body(request);
    int id = store.Get((string)body["databasename"], (string)body["tableName"]).Insert(body["details"].AsObject());
    return new { success = true, insertId = id };
});

app.MapPost("/api/admin/flush", async (HttpRequest request) =>
{
    var body = await Body(request);
    var tables = body["tablesToFlush"].AsArray().Select(name => store.Get((string)body["databasename"], (string)name)).ToList();
    tables.ForEach(table => table.Truncate());
    return new { success = true, message = "Database flushed" };
});

app.Run();

IEnumerable<JsonObject> Select(HttpRequest request) =>
    store.Get(request.Query["databasename"], request.Query["tablename"]).Where(request.Query
        .Where(pair => pair.Key != "databasename" && pair.Key != "tablename")
        .ToDictionary(pair => pair.Key, pair => pair.Value.ToString()));

async Task<JsonObject> Body(HttpRequest request) => (await JsonNode.ParseAsync(request.Body)).AsObject();

IResult Updated(int count, string what) => count > 0
    ? Results.Json(new { success = true, updated = count })
    : Results.Json(new { success = false, message = what + " not found" }, statusCode: 404);

class StoreException(int status, string message) : Exception(message)
{
    public int Status { get; } = status;
}

class Store
{
    readonly Dictionary<string, Dictionary<string, Table>> databases = new();

    public Store(JsonObject seed)
    {
        foreach (var (database, tables) in seed)
        {
            foreach (var (name, table) in tables.AsObject())
            {
                var created = Create(database, name, table["columns"].AsArray().Select(column => (string)column));
                foreach (var row in table["rows"].AsArray())
                {
                    created.Insert(row.AsObject());
                }
            }
        }
    }

    /// <summary>As CREATE TABLE IF NOT EXISTS: a table that is already there is kept.</summary>
    public Table Create(string database, string name, IEnumerable<string> columns)
    {
        if (!databases.TryGetValue(database, out var tables))
        {
            tables = databases[database] = new();
        }
        return tables.TryGetValue(name, out var table) ? table : tables[name] = new Table(columns.ToList());
    }

    public Table Get(string database, string name) =>
        database != null && name != null && databases.TryGetValue(database, out var tables) && tables.TryGetValue(name, out var table)
            ? table
            : throw new StoreException(404, $"Table '{database}.{name}' doesn't exist");

    public void Drop(string database, string name)
    {
        Get(database, name);
        databases[database].Remove(name);
    }
}

class Table(List<string> columns)
{
    readonly List<JsonObject> rows = new();
    int nextId = 1;

    public int Insert(JsonObject data)
    {
        var row = new JsonObject();
        columns.ForEach(column => row[column] = null);
        Set(row, data);
        if (columns.Contains("id"))
        {
            row["id"] = nextId;
        }
        rows.Add(row);
        return nextId++;
    }

    public IEnumerable<JsonObject> Where(Dictionary<string, string> match)
    {
        foreach (var column in match.Keys.Where(key => !columns.Contains(key)))
        {
            throw new StoreException(400, $"Unknown column '{column}' in 'where clause'");
        }
        return rows.Where(row => match.All(pair => row[pair.Key]?.ToString() == pair.Value)).ToList();
    }

    public int Update(Dictionary<string, string> match, JsonObject updates)
    {
        var found = Where(match).ToList();
        found.ForEach(row => Set(row, updates));
        return found.Count;
    }

    public int Delete(Dictionary<string, string> match)
    {
        var found = Where(match).ToList();
        return rows.RemoveAll(found.Contains);
    }

    /// <summary>As TRUNCATE: the rows go and id starts again from 1.</summary>
    public void Truncate()
    {
        rows.Clear();
        nextId = 1;
    }

    /// <summary>A VARCHAR column keeps what it is sent as text: the number 12.5 comes back as "12.5".</summary>
    void Set(JsonObject row, JsonObject values)
    {
        foreach (var (column, value) in values)
        {
            if (!columns.Contains(column))
            {
                throw new StoreException(400, $"Unknown column '{column}' in 'field list'");
            }
            row[column] = value == null ? null : value.GetValueKind() == JsonValueKind.String ? (string)value : value.ToJsonString();
        }
    }
}
