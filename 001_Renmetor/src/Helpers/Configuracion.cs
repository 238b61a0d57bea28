namespace Renmetor.Helpers
{
    /// <summary>
    /// How prices are shown: the number of decimals they are rounded to.
    /// </summary>
    public static class Configuracion
    {
        public static int Decimals = 2;
    }
}
