/*
 * Maps OS and store enum values to fixed text labels, with one static converter per enum. Any
 * value without a case, including an undeclared one, falls out of the switch and gets "unknown".
 */
namespace BraveRix
{
    public static class ConverteOSType
    {
        public static string ToString(eOSType eostype)
        {
            switch (eostype)
            {
                case eOSType.eOSType_Android:
                    return "android";


                case eOSType.eOSType_IOS:
                    // This is the only label with capital letters; every other label here is
                    // lowercase.
                    return "iOS";
            }

            return "unknown";
        }
    }

    public static class ConverteStoreType
    {
        public static string ToString(eStoreType storeType)
        {
            switch (storeType)
            {
                // Store labels use vendor names rather than the OS labels, so the Android store
                // gives "google" and the iOS store gives "apple".
                case eStoreType.eStoreType_Android:
                    return "google";
                case eStoreType.eStoreType_IOS:
                    return "apple";
                case eStoreType.eStoreType_Tstore:
                    return "tstore";
                case eStoreType.eStoreType_NaverApp:
                    return "nstore";
                case eStoreType.eStoreType_Amazon:
                    return "amazon";
            }

            return "unknown";
        }
    }
}
