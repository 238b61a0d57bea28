/*
 * Carrete is one image in a scrollable strip, holding its source, its index and its name.
 * ParameterCarrete carries a whole strip, the starting position and the related Orden as a single
 * argument.
 */
using System.Collections.ObjectModel;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;

namespace Renmetor.ModelView
{
    public class Carrete    
    {
        public Xamarin.Forms.ImageSource source { get; set; }
        public int position { set; get; }
        public string name { set; get; }
    }

    public class UnitItem
    {
        public string Name { get; set; }
    }

    public class ParameterCarrete
    {
        public int position { get; set; }
        /// <summary>
        /// ObservableCollection notifies bound views when items are added or removed.
        /// </summary>
        public ObservableCollection<Carrete> Images { get; set; }
        public Orden product { get; set; }
    }
}
