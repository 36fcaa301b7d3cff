/*
 * Sets up the web app: an SQLite context from the Seltatec connection string, scoped domain
 * services, two configuration sections as singletons, and MVC with the conventional route. The
 * database schema is created before the app starts serving requests.
 */
using DAL;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Seltatec.Domain;
using Seltatec.SharedKernal.Data;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddDbContext<SeltatecDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Seltatec")));
builder.Services.AddScoped<IPlanService, PlanService>();
builder.Services.AddScoped<ISimCardService, SimCardService>();
builder.Services.AddScoped<IClientService, ClientService>();
builder.Services.AddScoped<IInvoiceService, InvoiceService>();
builder.Services.AddSingleton(builder.Configuration.GetSection("Settings").Get<Settings>());
builder.Services.AddSingleton(builder.Configuration.GetSection("AuthenticationData").Get<AuthenticationData>());
builder.Services.AddControllersWithViews();

var app = builder.Build();

app.UseExceptionHandler("/Home/Error");
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

// A scope is needed because the DbContext is registered as scoped. EnsureCreated builds the tables
// only when the database does not exist yet, and uses no migrations.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<SeltatecDbContext>().Database.EnsureCreated();
}

app.Run();
