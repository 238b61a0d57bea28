namespace Renmetor.PageModels
{
    /// <summary>
    /// The values of a page model's status: idle, or running an action (so a second tap waits).
    /// </summary>
    public static class ValuesStatus
    {
        public const int idle = 0;
        public const int isProcess = 1;
    }
}
