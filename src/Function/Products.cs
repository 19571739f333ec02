/*
 * Serializable record pairing a product identifier with an integer product type.
 */
using System;

namespace Function
{
    [Serializable]
    public class Products
    {
        public string id;
        public int productType;
    }
}
