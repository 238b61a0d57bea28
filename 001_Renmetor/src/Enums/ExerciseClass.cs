/*
 * Holds one scheduled exercise class: its time, name, instructor, image status and whether it is
 * last.
 */
using System;
namespace Renmetor.Enums
{
    public class ExerciseClass
    {
        public DateTime ClassTime { get; set; }
        public string ClassName { get; set; }
        public string Instructor { get; set; }
        public string ImageStatus { get; set; }
        public Boolean IsLast { get; set; }
    }
}
