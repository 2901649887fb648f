/*
 * A single label string, without the id that X451Element types carry.
 */
namespace PRIDALOR.SIA451
{
    public class X451Label
    {
        public string Label;
    }
}
