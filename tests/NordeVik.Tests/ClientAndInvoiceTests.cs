/*
 * End-to-end tests of clients and invoices, run through the real app over HTTP. Each test starts a
 * fresh TestApp with an empty database, seeds it by posting forms, and checks the decoded HTML.
 * The ids used in URLs and form fields rely on rows being numbered from 1 in insertion order, and
 * Seed and Pay both depend on that numbering.
 */
using Microsoft.Extensions.DependencyInjection;
using Seltatec.Domain;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace NordeVik.Tests
{
    public class ClientAndInvoiceTests
    {
        /// <summary>
        /// A plan at 30, the SIM cards 0100 (id 1), 0200 (id 2) and 0300 (id 3), and the clients
        /// Ahmad with card 1 (id 1) and Sara with none (id 2).
        /// </summary>
        private static async Task<HttpClient> Seed(TestApp app)
        {
            var client = app.NewClient();
            await TestApp.AddPlan(client, "أساسية", "30");
            await TestApp.AddSimCard(client, "0100", 1);
            await TestApp.AddSimCard(client, "0200", 1);
            await TestApp.AddSimCard(client, "0300", 1);
            await TestApp.AddClient(client, "أحمد", "111", 1);
            await TestApp.AddClient(client, "سارة", "222", null);
            return client;
        }

        /// <summary>
        /// The rows of a client list as "name identity number SIM number", in the order shown.
        /// </summary>
        private static async Task<string[]> ListedClients(HttpClient client, string url)
        {
            var page = await TestApp.GetPage(client, url);
            // Each match is three adjacent cells: a name with no '<', a digit identity number, and
            // an optional card number. Trim drops the trailing space when there is no card, so a
            // row with identity 222 and no card reads as the name followed by 222.
            return Regex.Matches(page, @"<td>([^<]+)</td>\s*<td>(\d+)</td>\s*<td>(\d*)</td>")
                .Select(m => $"{m.Groups[1].Value} {m.Groups[2].Value} {m.Groups[3].Value}".Trim()).ToArray();
        }

        private static Task<HttpResponseMessage> Pay(HttpClient client, int year, int month)
        {
            // Pays client 1 for card 1 at the plan's 30. The token is read from this same URL, so
            // the create page for that month must answer 200 first.
            return TestApp.PostForm(client, $"/Invoice/Create/1?year={year}&month={month}", new()
            {
                ["ClientId"] = "1", ["ClientName"] = "أحمد", ["SimCardId"] = "1", ["SimCardNumber"] = "0100",
                ["InvoiceYear"] = year.ToString(), ["InvoiceMonth"] = month.ToString(), ["Amount"] = "30", ["Notes"] = "نقدا"
            });
        }

        [Fact]
        public async Task ClientsAreCreatedWithAFreeCardOrNoneAndTheirIdentityNumberOnlyOnce()
        {
            using var app = new TestApp();
            var client = await Seed(app);
            // Rows are listed newest first: the second seeded client, who has no card, comes
            // before the first.
            Assert.Equal(new[] { "سارة 222", "أحمد 111 0100" }, await ListedClients(client, "/Client"));
            // Card 1 is held by client 1, so the create form does not offer it.
            Assert.DoesNotContain("value=\"1\">0100", await TestApp.GetPage(client, "/Client/Create"));

            // Identity number 111 is already taken, so the form is refused and must keep card 2
            // selected.
            var duplicate = await TestApp.PostForm(client, "/Client/Create", new() { ["Name"] = "خالد", ["IdentityNo"] = "111", ["SimCardId"] = "2" });
            var body = await TestApp.Body(duplicate);
            Assert.Contains("رقم الهوية مستخدم من قبل.", body);
            Assert.Contains("<option selected=\"selected\" value=\"2\">0200</option>", body);

            // An empty name fails validation, and the redisplayed form still offers the free card
            // 3.
            var empty = await TestApp.PostForm(client, "/Client/Create", new() { ["Name"] = "", ["IdentityNo"] = "333", ["SimCardId"] = "2" });
            body = await TestApp.Body(empty);
            Assert.Contains("هذا الحقل مطلوب.", body);
            Assert.Contains("value=\"3\">0300</option>", body);
            // Neither refused post added a row.
            Assert.Equal(2, (await ListedClients(client, "/Client")).Length);
        }

        [Fact]
        public async Task ClientListIsFilteredByNameAndSimNumberAndPaged()
        {
            using var app = new TestApp();
            var client = await Seed(app);
            // The new client's name contains the first client's name, so a name filter matches
            // both.
            await TestApp.AddClient(client, "أحمد علي", "333", 2);

            // Both name matches appear, newest first; an empty SimCardNumber filters nothing.
            Assert.Equal(new[] { "أحمد علي 333 0200", "أحمد 111 0100" }, await ListedClients(client, "/Client?ClientName=أحمد&SimCardNumber="));
            // The number filter matches part of a number: 02 finds 0200.
            Assert.Equal(new[] { "أحمد علي 333 0200" }, await ListedClients(client, "/Client?SimCardNumber=02"));
            // With one row per page, page 2 holds the second newest of the three clients.
            Assert.Equal(new[] { "سارة 222" }, await ListedClients(client, "/Client?pageSize=1&page=2"));
            // Page links carry the name filter, percent-escaped, together with pageSize and the
            // target page.
            Assert.Contains($"<a href=\"?ClientName={Uri.EscapeDataString("أحمد")}&pageSize=1&page=2\">2</a>", await TestApp.GetPage(client, "/Client?ClientName=أحمد&pageSize=1"));
        }

        [Fact]
        public async Task ClientIsEditedKeepingDetachingAndTakingACard()
        {
            using var app = new TestApp();
            var client = await Seed(app);
            // The edit form preselects the card the client holds.
            Assert.Contains("<option selected=\"selected\" value=\"1\">0100</option>", await TestApp.GetPage(client, "/Client/Edit/1"));

            await TestApp.PostForm(client, "/Client/Edit/1", new() { ["Name"] = "أحمد محمد", ["IdentityNo"] = "111", ["SimCardId"] = "1", ["SimCardNumber"] = "0100" });
            Assert.Contains("أحمد محمد 111 0100", await ListedClients(client, "/Client"));

            // An invalid form still offers the held card, selected, beside the free ones.
            var empty = await TestApp.PostForm(client, "/Client/Edit/1", new() { ["Name"] = "", ["IdentityNo"] = "111", ["SimCardId"] = "1", ["SimCardNumber"] = "0100" });
            var body = await TestApp.Body(empty);
            Assert.Contains("<option selected=\"selected\" value=\"1\">0100</option>", body);
            Assert.Contains("value=\"2\">0200</option>", body);

            // An empty SimCardId detaches the card, so the row shows no card number.
            await TestApp.PostForm(client, "/Client/Edit/1", new() { ["Name"] = "أحمد محمد", ["IdentityNo"] = "111", ["SimCardId"] = "" });
            Assert.Contains("أحمد محمد 111", await ListedClients(client, "/Client"));

            // Taking card 3 frees card 1, which the create form then offers again.
            await TestApp.PostForm(client, "/Client/Edit/1", new() { ["Name"] = "أحمد محمد", ["IdentityNo"] = "111", ["SimCardId"] = "3" });
            Assert.Contains("أحمد محمد 111 0300", await ListedClients(client, "/Client"));
            Assert.Contains("value=\"1\">0100</option>", await TestApp.GetPage(client, "/Client/Create"));
        }

        [Fact]
        public async Task OutstandingInvoicesListClientsWithACardAndNoInvoiceUntilPaidOnce()
        {
            using var app = new TestApp();
            var client = await Seed(app);
            // A second client with card 2 gives March 2026 two outstanding rows.
            await TestApp.AddClient(client, "خالد", "333", 2);
            // The list shows only clients who hold a card and have no invoice for that month. Each
            // row links to the invoice form for the same year and month, and the client with no
            // card is left out.
            var outstanding = await TestApp.GetPage(client, "/Invoice/OutstandingInvoices?Month=3&Year=2026");
            Assert.Contains("<a href=\"/Invoice/Create/1?year=2026&month=3\">", outstanding);
            Assert.Contains("<td>0200</td>", outstanding);
            Assert.DoesNotContain("سارة", outstanding);

            var form = await TestApp.GetPage(client, "/Invoice/Create/1?year=2026&month=3");
            // The form is prefilled with the plan's amount of 30.
            Assert.Contains("name=\"Amount\" value=\"30\"", form);
            Assert.Equal(HttpStatusCode.Redirect, (await Pay(client, 2026, 3)).StatusCode);

            outstanding = await TestApp.GetPage(client, "/Invoice/OutstandingInvoices?Month=3&Year=2026");
            // Once paid, card 0100 leaves March's list while 0200 stays. April still lists 0100,
            // because payment counts per month.
            Assert.DoesNotContain("0100", outstanding);
            Assert.Contains("<td>0200</td>", outstanding);
            Assert.Contains("0100", await TestApp.GetPage(client, "/Invoice/OutstandingInvoices?Month=4&Year=2026"));
            // The paid invoice shows name, card, amount, month/year and notes, in that order.
            Assert.Matches(@"<td>أحمد</td>\s*<td>0100</td>\s*<td>30</td>\s*<td>3/2026</td>\s*<td>نقدا</td>", await TestApp.GetPage(client, "/Invoice?Month=3&Year=2026"));
            Assert.DoesNotContain("<td>0100</td>", await TestApp.GetPage(client, "/Invoice?Month=4&Year=2026"));

            // Paying for the same month twice comes back with a message.
            Assert.Contains("قد يكون تم دفع الفاتورة من قبل.", await TestApp.Body(await Pay(client, 2026, 3)));
        }

        [Fact]
        public async Task InvoiceForAClientWithoutACardShowsTheNoLineMessage()
        {
            using var app = new TestApp();
            var client = await Seed(app);
            // Client 2 holds no card, so the create page shows the paid-invoices heading and a
            // message as a list item.
            var page = await TestApp.GetPage(client, "/Invoice/Create/2");
            Assert.Contains("<h2>الفواتير المدفوعة</h2>", page);
            Assert.Contains("<li>هذا العميل ليس لديه اي خط</li>", page);
        }

        [Fact]
        public async Task IsInvoiceExistsMatchesTheClientCardAndMonth()
        {
            using var app = new TestApp();
            var client = await Seed(app);
            await Pay(client, 2026, 3);
            // The service is registered as scoped, so it is resolved from a new scope on the app's
            // own provider.
            using var scope = app.Services.CreateScope();
            var invoiceService = scope.ServiceProvider.GetRequiredService<IInvoiceService>();
            // Any day of the paid month matches: 28 March is found, while 1 April is not.
            Assert.True(invoiceService.IsInvoiceExists(1, 1, new DateTime(2026, 3, 28)));
            Assert.False(invoiceService.IsInvoiceExists(1, 1, new DateTime(2026, 4, 1)));
        }
    }
}
