/*
 * Products on a certificate. It starts with an empty list and a count of 1, and nothing ties the
 * count to the list length.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.XrPv.XrPvModels.ProductSpecification
{
    [Serializable]
    public class ProductSpecification
    {
        public ProductSpecification()
        {
            Products = new List<Product>();
            NumberOfProducts = 1;
        }

        public int NumberOfProducts { get; set; }
        public List<Product> Products { get; set; }
    }
}
