/*
 * Maps EPropertySellerType values to display labels through an extension method, so callers can
 * write type.AsString().
 */
namespace RalmeMex
{
    public static class Strings
    {

        #region Enumeration conversions to strings

        /// <summary>
        /// converts enumeration EPropertySellerType to equivalent string
        /// </summary>
        public static string AsString(this EPropertySellerType type)
        {
            switch (type)
            {
                // Labels differ from the member names: Agent gives "Broker", while Broker gives
                // "Investidor".
                case EPropertySellerType.Agent:
                    return "Broker";

                case EPropertySellerType.MainAgencyAC:
                    return "Agency";

                case EPropertySellerType.Broker:
                    return "Investidor";

                case EPropertySellerType.Developer:
                    return "Construtora";

                case EPropertySellerType.Owner:
                    return "Particular";
            }

            // Any value without a case, including an integer cast to the enum that matches no
            // member, returns an empty string instead of throwing.
            return "";
        }

        #endregion
    }

}
