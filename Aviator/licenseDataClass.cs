/*
 * Holds license details: product, name, email, a numeric license value and a token.
 */
using System.Collections.Concurrent;

namespace Aviator 
{
    public class licenseDataClass
    {
        public string product {get;set;}
        public string name {get;set;}
        public string email {get;set;}
        public int license {get;set;}
        public string token {get;set;}

    }

}
