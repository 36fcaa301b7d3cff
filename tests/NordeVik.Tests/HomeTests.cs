/*
 * Checks that the home page requires HTTP Basic credentials matching the configured ones. Without
 * them it must answer 401 with a Basic challenge.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace NordeVik.Tests
{
    public class HomeTests
    {
        private static HttpRequestMessage HomeRequest(string userName, string password)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "/");
            // A null user name sends no Authorization header at all. Otherwise the header holds
            // the UTF-8 text "user:password" in base64, under the Basic scheme.
            if (userName != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}")));
            }
            return request;
        }

        [Fact]
        public async Task HomeIsServedWithTheConfiguredUserNameAndPassword()
        {
            using var app = new TestApp();
            var response = await app.NewClient().SendAsync(HomeRequest("admin", "admin"));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("NordeVik", await TestApp.Body(response));
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("admin", "wrong")]
        public async Task HomeAnswers401WithoutTheConfiguredUserNameAndPassword(string userName, string password)
        {
            using var app = new TestApp();
            // Covers both a missing header and a wrong password.
            var response = await app.NewClient().SendAsync(HomeRequest(userName, password));
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            // Only the scheme is compared; anything after the first space, such as a realm, is
            // ignored.
            Assert.Equal("Basic", response.Headers.WwwAuthenticate.ToString().Split(' ')[0]);
        }
    }
}
