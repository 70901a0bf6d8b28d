// Stand-in for the NAsoft typing effect (namespace NAsoft_HTE): the label that the next
// Begin_Typing types into.
namespace NAsoft_HTE
{
    public static class HTE
    {
        public static UILabel _target;
    }
}
