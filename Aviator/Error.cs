namespace Aviator
{
    /// <summary>
    /// Error page ids, as ErrorController.Index reads them.
    /// </summary>
    public enum Error
    {
        LICENSE = 1,
        RESOURCE = 3
    }
}
