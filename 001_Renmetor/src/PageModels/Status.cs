namespace Renmetor.PageModels
{
    /// <summary>
    /// The values of a page model's status: normal, or running an action.
    /// </summary>
    public static class Status
    {
        public const int NORMAL = 0;
        public const int RUNNING = 1;
    }
}
