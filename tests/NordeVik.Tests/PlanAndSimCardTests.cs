/*
 * End-to-end tests of plans and SIM cards: creation, validation, filtering, paging, editing and
 * deletion, checked through decoded list and form pages. Each test has its own fresh database, so
 * plan and card ids follow the order they are added, starting at 1.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace NordeVik.Tests
{
    public class PlanAndSimCardTests
    {
        /// <summary>
        /// The SIM numbers in a SIM card list, in the order shown.
        /// </summary>
        private static async Task<string[]> ListedNumbers(HttpClient client, string url)
        {
            var page = await TestApp.GetPage(client, url);
            // Only cells that start with 0 followed by digits match. This picks out the card
            // numbers used here and skips plan names and amounts such as 50.
            return Regex.Matches(page, @"<td>(0\d+)</td>").Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public async Task PlanIsListedCreatedEditedAndDeleted()
        {
            using var app = new TestApp();
            var client = app.NewClient();
            await TestApp.AddPlan(client, "أساسية", "50");
            Assert.Contains("<td>أساسية</td>", await TestApp.GetPage(client, "/Plan"));

            var refused = await TestApp.PostForm(client, "/Plan/Create", new() { ["Name"] = "", ["Amount"] = "20" });
            var body = await TestApp.Body(refused);
            // A refused form is not a redirect: it answers 200 with the form and the Required
            // message.
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
            Assert.Contains("هذا الحقل مطلوب.", body);
            Assert.Contains("<form", body);

            // The edit form is filled with the plan's current name.
            Assert.Contains("value=\"أساسية\"", await TestApp.GetPage(client, "/Plan/Edit/1"));
            var edited = await TestApp.PostForm(client, "/Plan/Edit/1", new() { ["Name"] = "ممتازة", ["Amount"] = "75.5" });
            Assert.Equal(HttpStatusCode.Redirect, edited.StatusCode);
            var list = await TestApp.GetPage(client, "/Plan");
            Assert.Contains("<td>ممتازة</td>", list);
            // A decimal amount is listed exactly as posted: 75.5.
            Assert.Contains("<td>75.5</td>", list);
            Assert.DoesNotContain("أساسية", list);

            // A plain GET deletes nothing; the list's form does.
            Assert.NotEqual(HttpStatusCode.Redirect, (await client.GetAsync("/Plan/Delete/1")).StatusCode);
            // The plan is still there after the GET.
            Assert.Contains("ممتازة", await TestApp.GetPage(client, "/Plan"));
            // The token is taken from the list page, where the delete form is, and posted to the
            // delete URL with no other fields.
            await TestApp.PostForm(client, "/Plan/Delete/1", new(), "/Plan");
            Assert.DoesNotContain("ممتازة", await TestApp.GetPage(client, "/Plan"));

            // An edit that fails to save comes back with its values and a message.
            var late = await TestApp.PostForm(client, "/Plan/Edit/1", new() { ["Name"] = "ذهبية", ["Amount"] = "10" }, "/Plan/Create");
            // Plan 1 was deleted above, so this save has nothing to update; its token was read
            // from the create form instead of the edit page.
            body = await TestApp.Body(late);
            Assert.Contains("تعذر حفظ الخطة.", body);
            Assert.Contains("value=\"ذهبية\"", body);
        }

        [Fact]
        public async Task SimCardIsCreatedNewAndItsNumberOnlyOnce()
        {
            using var app = new TestApp();
            var client = app.NewClient();
            await TestApp.AddPlan(client, "أساسية", "50");
            await TestApp.AddSimCard(client, "0100", 1);
            // A new card lists its number, plan name and status label, in that order, with the
            // status it gets when none is posted.
            Assert.Matches(@"<td>0100</td>\s*<td>أساسية</td>\s*<td>جديد</td>", await TestApp.GetPage(client, "/SimCard"));

            // Number 0100 is taken, so the form is refused and keeps plan 1 selected.
            var duplicate = await TestApp.PostForm(client, "/SimCard/Create", new() { ["Number"] = "0100", ["PlanId"] = "1" });
            var body = await TestApp.Body(duplicate);
            Assert.Contains("رقم الخط مستخدم من قبل.", body);
            Assert.Contains("<option selected=\"selected\" value=\"1\">أساسية</option>", body);

            // An invalid form comes back with its plans too.
            var empty = await TestApp.PostForm(client, "/SimCard/Create", new() { ["Number"] = "", ["PlanId"] = "1" });
            Assert.Contains("value=\"1\">أساسية</option>", await TestApp.Body(empty));
            // Neither refused post added a card.
            Assert.Single(await ListedNumbers(client, "/SimCard"));
        }

        [Fact]
        public async Task SimCardListIsFilteredByNumberPlanAndStatusAndPaged()
        {
            using var app = new TestApp();
            var client = app.NewClient();
            await TestApp.AddPlan(client, "أساسية", "50");
            await TestApp.AddPlan(client, "ممتازة", "90");
            await TestApp.AddSimCard(client, "0100", 1);
            await TestApp.AddSimCard(client, "0200", 2);
            await TestApp.AddSimCard(client, "0300", 1);
            // Card 3 moves to status 1 and keeps its number and plan, so the filters below have
            // two statuses to tell apart.
            await TestApp.PostForm(client, "/SimCard/Edit/3", new() { ["Number"] = "0300", ["PlanId"] = "1", ["SimStatus"] = "1" });

            // PlanId 0 and SimStatus 0 filter nothing: all three cards are listed, newest first.
            Assert.Equal(new[] { "0300", "0200", "0100" }, await ListedNumbers(client, "/SimCard?PlanId=0&SimStatus=0"));
            Assert.Equal(new[] { "0200" }, await ListedNumbers(client, "/SimCard?SimCardNumber=02"));
            // Plan 1 holds cards 0100 and 0300; 0200 is on plan 2.
            Assert.Equal(new[] { "0300", "0100" }, await ListedNumbers(client, "/SimCard?PlanId=1"));
            Assert.Equal(new[] { "0300" }, await ListedNumbers(client, "/SimCard?SimStatus=1"));
            // Plan 1 with status 5 leaves only 0100, the card whose status was never edited.
            Assert.Equal(new[] { "0100" }, await ListedNumbers(client, "/SimCard?PlanId=1&SimStatus=5"));

            // With two per page, page 1 holds the two newest cards.
            Assert.Equal(new[] { "0300", "0200" }, await ListedNumbers(client, "/SimCard?pageSize=2"));
            var secondPage = await TestApp.GetPage(client, "/SimCard?PlanId=0&pageSize=2&page=2");
            Assert.Contains("<td>0100</td>", secondPage);
            Assert.DoesNotContain("<td>0200</td>", secondPage);
            // A zero PlanId is still carried in page links, together with pageSize and the target
            // page.
            Assert.Contains("<a href=\"?PlanId=0&pageSize=2&page=1\">1</a>", secondPage);
        }

        [Fact]
        public async Task SimCardIsEditedAndDeletedOnceNoClientHoldsIt()
        {
            using var app = new TestApp();
            var client = app.NewClient();
            await TestApp.AddPlan(client, "أساسية", "50");
            await TestApp.AddPlan(client, "ممتازة", "90");
            await TestApp.AddSimCard(client, "0100", 1);

            // Number, plan and status can change in a single edit; status 3 is then listed by its
            // label.
            var edited = await TestApp.PostForm(client, "/SimCard/Edit/1", new() { ["Number"] = "0199", ["PlanId"] = "2", ["SimStatus"] = "3" });
            Assert.Equal(HttpStatusCode.Redirect, edited.StatusCode);
            Assert.Matches(@"<td>0199</td>\s*<td>ممتازة</td>\s*<td>موقوف ثلاثة أشهر</td>", await TestApp.GetPage(client, "/SimCard"));

            // While a client holds the card, neither it nor its plan can go, and the list says so.
            await TestApp.AddClient(client, "أحمد", "111", 1);
            // Plan 2 is now the held card's plan, so deleting it fails and the plan list shows a
            // message.
            await TestApp.PostForm(client, "/Plan/Delete/2", new(), "/Plan");
            Assert.Contains("تعذر حذف الخطة.", await TestApp.GetPage(client, "/Plan"));
            // A GET on the card's delete URL deletes nothing.
            Assert.NotEqual(HttpStatusCode.Redirect, (await client.GetAsync("/SimCard/Delete/1")).StatusCode);
            // Posting the delete also fails while a client holds the card, and the card stays
            // listed.
            await TestApp.PostForm(client, "/SimCard/Delete/1", new(), "/SimCard");
            Assert.Contains("تعذر حذف الخط.", await TestApp.GetPage(client, "/SimCard"));
            Assert.Single(await ListedNumbers(client, "/SimCard"));

            // Detaching the card from its client lets the same delete post remove it.
            await TestApp.PostForm(client, "/Client/Edit/1", new() { ["Name"] = "أحمد", ["IdentityNo"] = "111", ["SimCardId"] = "" });
            await TestApp.PostForm(client, "/SimCard/Delete/1", new(), "/SimCard");
            Assert.Empty(await ListedNumbers(client, "/SimCard"));
        }
    }
}
