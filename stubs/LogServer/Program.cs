// Stand-in for the log-upload server that ConsoleLogger's "Send Log" posts to: it takes the
// multipart "logfile" field, stores it in a folder and answers one line that the game logs.
// Usage: dotnet run --project stubs/LogServer -- [port] [folder]   (defaults: 5080, ./uploaded-logs)
var port = args.Length > 0 ? args[0] : "5080";
var folder = Path.GetFullPath(args.Length > 1 ? args[1] : "uploaded-logs");
Directory.CreateDirectory(folder);

var app = WebApplication.Create();
app.Urls.Add("http://127.0.0.1:" + port);
app.MapPost("/{**path}", async (HttpRequest request) =>
{
    if (!request.HasFormContentType)
        return Results.BadRequest("no form\n");
    var form = await request.ReadFormAsync();
    var file = form.Files["logfile"];
    if (file == null)
        return Results.BadRequest("no logfile field\n");
    var name = Path.GetFileName(file.FileName) + ".log";
    using (var stream = File.Create(Path.Combine(folder, name)))
        await file.CopyToAsync(stream);
    Console.WriteLine("stored " + name + " (" + file.Length + " bytes)");
    return Results.Text("stored " + name + " (" + file.Length + " bytes)\n");
});
Console.WriteLine("log server on http://127.0.0.1:" + port + "/, storing in " + folder);
app.Run();
