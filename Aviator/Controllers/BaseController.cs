/*
 * Gives every derived controller a per-browser Aviator_Session and a license gate, both applied in
 * OnActionExecuting before any action runs. Session storage holds only the key, and the object is
 * looked up in Aviator_Sessions on each request.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Aviator.Controllers
{
    public class BaseController : Controller
    {
        public Aviator_Session aviator_session;

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var controller = (string)RouteData.Values["controller"];
            var action = (string)RouteData.Values["action"];

            var key = HttpContext.Session.GetString("Aviator_Session");
            if (string.IsNullOrEmpty(key))
            {
                aviator_session = new Aviator_Session();
                if(Aviator_Sessions.AddSession(aviator_session))
                {
                    HttpContext.Session.SetString("Aviator_Session", aviator_session.key);
                }
                else
                {
                    // If the registry refuses a new session, no key is stored, so the next request
                    // tries again. This request goes to the resource error page.
                    context.Result = new RedirectResult(Url.Action("Index","Error", new {id = (int)Error.RESOURCE}));
                    return;
                }
            }
            else
            {
                aviator_session = Aviator_Sessions.GetSession(key);
            }

            // With an invalid license, only Home/Index and the Error controller stay reachable.
            // Names are lowercased first, so route casing does not matter.
            if (!AviatorConfig.licenseValid && controller.ToLower() != "error")
            {
                if(controller.ToLower() != "home" || action.ToLower() != "index")
                {
                    context.Result = new RedirectResult(Url.Action("Index","Error", new {id = (int)Error.LICENSE}));
                    return;
                }
            }
        }
    }
}
