/*
 * A single text label of an FAQ; GetAllAsync matches query Labels against it.
 */
namespace GALREVAN.Dictionary.Entities
{
    public class LabelObj
    {
        public string Label { get; set; }
    }
}
