// Stand-in for the site's own server, which is not part of this repo. It answers the client's
// /api calls from data.json, writes contact messages to the file that ContactMessagesFile names,
// and hosts the client: its static assets, and its pages prerendered before WebAssembly takes over.
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using ZENNOLOR.Homepage.Shared.Common;
using ZENNOLOR.Homepage.Shared.Models;
using ZENNOLOR.Homepage.Stub;

var builder = WebApplication.CreateBuilder(args);
// Serves the client's static assets from the build output in every environment, not only in
// Development.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveWebAssemblyComponents();
// The prerendered pages call the API on this server, as they do from the browser.
ZENNOLOR.Homepage.Client.Program.AddServices(builder.Services, builder.Configuration["Urls"]!.Split(';')[0]);

var app = builder.Build();

var data = JsonSerializer.Deserialize<StandInData>(
    File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "data.json")), JsonSerializerOptions.Web)!;
var posts = data.Posts
    .Select(p => new BlogPostDto
    {
        Id = p.Id, Title = p.Title, ThumbnailUrl = p.ThumbnailUrl, PublishedAt = p.PublishedAt, Content = p.Content,
        Author = data.Users.Single(u => u.DisplayName == p.Author)
    })
    .OrderByDescending(p => p.PublishedAt)
    .ToList();

app.MapGet("/api/blog", (int page, int pageSize) =>
    new PagedList<BlogPostDto> { Data = posts.Skip((page - 1) * pageSize).Take(pageSize).ToList() });
app.MapGet("/api/blog/{id:guid}", (Guid id) =>
    posts.FirstOrDefault(p => p.Id == id) is { } post ? Results.Ok(post) : Results.NotFound());
app.MapGet("/api/testimonials", () => data.Testimonials);
app.MapGet("/api/users", () => data.Users);
app.MapPost("/api/contact", (ContactFormMessageDto message) =>
{
    var errors = new List<ValidationResult>();
    if (!Validator.TryValidateObject(message, new ValidationContext(message), errors, validateAllProperties: true))
    {
        return Results.BadRequest(errors.Select(e => e.ErrorMessage));
    }
    var file = Path.Combine(app.Environment.ContentRootPath, app.Configuration["ContactMessagesFile"]!);
    File.AppendAllText(file, JsonSerializer.Serialize(message) + "\n");
    return Results.Ok();
});

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<HostPage>()
    .AddInteractiveWebAssemblyRenderMode()
    .AddAdditionalAssemblies(typeof(ZENNOLOR.Homepage.Client.App).Assembly);

app.Run();

record StandInPost(Guid Id, string Title, string ThumbnailUrl, DateTime PublishedAt, string Author, string Content);

record StandInData(List<UserDto> Users, List<TestimonialDto> Testimonials, List<StandInPost> Posts);
