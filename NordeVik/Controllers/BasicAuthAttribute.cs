using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Seltatec.SharedKernal.Data;
using System;
using System.Text;

namespace NordeVik.Controllers
{
    /// <summary>
    /// Lets a request through only when its HTTP Basic user name and password are those of
    /// AuthenticationData; answers 401 with a WWW-Authenticate: Basic header otherwise.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BasicAuthAttribute : Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var authenticationData = context.HttpContext.RequestServices.GetRequiredService<AuthenticationData>();
            var expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{authenticationData.UserName}:{authenticationData.Password}"));
            if (context.HttpContext.Request.Headers.Authorization.ToString() == expected)
            {
                return;
            }
            context.HttpContext.Response.Headers.WWWAuthenticate = "Basic realm=\"NordeVik\"";
            context.Result = new UnauthorizedResult();
        }
    }
}
