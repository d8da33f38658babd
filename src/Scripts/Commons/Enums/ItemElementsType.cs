/*
 * Item elements: None is zero, then Fire through Earth as 1–5.
 */
namespace LANVAREX
{
    public enum ItemElementsType
    {
        None,
        Fire,
        Lightning,
        Ice,
        Wind,
        Earth
    }
}
