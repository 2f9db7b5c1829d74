/*
 * Blocks controllers or actions marked with ProRequirement unless the pro version is enabled,
 * redirecting to Error/Index with id 2.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;

namespace Aviator 
{
    /// <summary>
    /// TypeFilterAttribute creates a ProRequirementFilter for each use through dependency
    /// injection.
    /// </summary>
    public class ProRequirementAttribute : TypeFilterAttribute
    {
        public ProRequirementAttribute() : base(typeof(ProRequirementFilter))
        {
        }
    }
    public class ProRequirementFilter : IAuthorizationFilter
    {
        public ProRequirementFilter(){
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            //Check if pro version is enabled
            if (!AviatorConfig.versionPro){
                // Setting Result stops the request here; leaving it null lets the action run.
                context.Result = new RedirectToActionResult("Index", "Error", new { id = 2 });
            }
        }
    }
}
