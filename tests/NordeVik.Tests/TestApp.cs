/*
 * Hosts the real app in memory for tests, with each instance on its own SQLite file in the temp
 * folder. It offers helpers that read pages, post forms with antiforgery tokens, and add plans,
 * cards and clients. The add helpers assert a redirect, which is how the app answers an accepted
 * form, so a failed seed stops the test at that point. Disposing deletes the database file.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace NordeVik.Tests
{
    /// <summary>
    /// The real Program with its database on a new temporary file.
    /// </summary>
    public class TestApp : WebApplicationFactory<Program>
    {
        /// <summary>
        /// A random file name per instance keeps each test's data apart.
        /// </summary>
        private readonly string _databaseFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Sets the key that GetConnectionString("Seltatec") reads in Program. Pooling=False
            // leaves no pooled connection holding the file open when Dispose deletes it.
            builder.UseSetting("ConnectionStrings:Seltatec", $"Data Source={_databaseFile};Pooling=False");
        }

        protected override void Dispose(bool disposing)
        {
            // The host shuts down first, so the file is no longer in use when it is deleted.
            base.Dispose(disposing);
            File.Delete(_databaseFile);
        }

        public HttpClient NewClient()
        {
            // Redirects are not followed, so tests can assert the redirect itself. The client
            // keeps cookies, which the antiforgery check needs between the GET and the POST.
            return CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        /// <summary>
        /// The page's HTML with its character references decoded, so Arabic text reads as written.
        /// </summary>
        public static async Task<string> GetPage(HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            // Any status other than 200 fails the calling test here.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Opens the form at formUrl, or else at url, and posts the fields to url with its
        /// antiforgery token.
        /// </summary>
        public static async Task<HttpResponseMessage> PostForm(HttpClient client, string url, Dictionary<string, string> fields, string formUrl = null)
        {
            var form = await GetPage(client, formUrl ?? url);
            // Adds the token to the caller's dictionary. The pattern needs the attributes in
            // exactly this order, and a page without the field gives an empty token.
            fields["__RequestVerificationToken"] = Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            return await client.PostAsync(url, new FormUrlEncodedContent(fields));
        }

        public static async Task AddPlan(HttpClient client, string name, string amount)
        {
            var response = await PostForm(client, "/Plan/Create", new() { ["Name"] = name, ["Amount"] = amount });
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        }

        public static async Task AddSimCard(HttpClient client, string number, int planId)
        {
            var response = await PostForm(client, "/SimCard/Create", new() { ["Number"] = number, ["PlanId"] = planId.ToString() });
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        }

        public static async Task AddClient(HttpClient client, string name, string identityNo, int? simCardId)
        {
            var response = await PostForm(client, "/Client/Create", new() { ["Name"] = name, ["IdentityNo"] = identityNo, ["SimCardId"] = simCardId?.ToString() ?? "" });
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        }

        public static async Task<string> Body(HttpResponseMessage response)
        {
            // Unlike GetPage, this does not check the status, so refused posts can still be read.
            return WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());
        }
    }
}
