/*
 * Wraps Json.NET for serializing and deserializing objects and adds sample types that show both
 * JSON and XML mapping. Product and Shop carry JsonProperty and XmlElement attributes with
 * matching ttl_ names, so the same names appear in both formats. The JsonXml_Usage constructor
 * parses the fixed JSON strings from Product and serializes Shop objects through XmlUtil and
 * JsonUtil, discarding every result.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace DraveRix.Utils
{
	public class JsonUtil
    {
        /// <summary>
        /// No settings are passed, so Json.NET defaults apply: names come from JsonProperty where
        /// present, null values are written, and the output is not indented.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);  
        }

        public static T Deserialize<T>(string json)
        {
            // Throws on malformed JSON. Callers such as HttpUtil catch that and return their own
            // default instead.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public class JsonXml_Usage
    {
        public JsonXml_Usage()
        {
            // The parsed results are not kept. These calls only exercise the attribute mappings in
            // both directions.
            JsonUtil.Deserialize<Product>(Product.getJson());
            JsonUtil.Deserialize<List<Product>>(Product.getJsons());

            // Serialize<T> builds its serializer from T, so the type argument must describe the
            // object passed in.
            XmlUtil.Serialize<Shop>(Shop.getObj());
            XmlUtil.Serialize<List<Shop>>(Shop.getObjs());
            JsonUtil.Serialize(Shop.getObj());
            JsonUtil.Serialize(Shop.getObjs());
        }
    }

    [XmlRootAttribute("ttl_product")]
	public class Product
    {
        private string name;
        private float price;
        private System.DateTime expiryDate;
        private string[] sizes;

        /// <summary>
        /// Each property uses the same ttl_ name in both attributes. Renaming one attribute without
        /// the other makes the JSON and XML forms disagree.
        /// </summary>
        [JsonProperty("ttl_name")]
        [XmlElement("ttl_name")]
		public string Name
        {
            get { return name; }
            set { name = value; }
        }
        [JsonProperty("ttl_price")]
        [XmlElement("ttl_price")]
		public float Price
        {
            get { return price; }
            set { price = value; }
        }

        [XmlElement("ttl_expiryDate")]
        [JsonProperty("ttl_expiryDate")]
		public System.DateTime ExpiryDate
        {
            get { return expiryDate; }
            set { expiryDate = value; }
        }

        /// <summary>
        /// In XML this becomes a ttl_sizes element wrapping one size element per entry: Small,
        /// Medium and Large give three size children. In JSON it is a plain array under ttl_sizes.
        /// </summary>
        [XmlArrayAttribute("ttl_sizes")]   
        [XmlArrayItemAttribute("size")]
        [JsonProperty("ttl_sizes")]
		public string[] Sizes
        {
            get { return sizes; }
            set { sizes = value; }
        }

        /// <summary>
        /// Builds the same three products that getJsons spells out as text, in the same order, so
        /// the two can be compared item by item.
        /// </summary>
        public static List<Product> getProObjs()
        {
            List<Product> productList = new List<Product>();
            Product pro = new Product();
            pro.Name = "Clothing";
            pro.Price = 55;
            pro.ExpiryDate = new System.DateTime(2008, 8, 8);
            pro.Sizes = new string[] { "Small", "Medium", "Large" };
            productList.Add(pro);

            pro = new Product();
            pro.Name = "Food";
            pro.Price = 78.5f;
            pro.ExpiryDate = new System.DateTime(2012, 7, 7);
            pro.Sizes = new string[] { "水果", "蔬菜", "肉类", "海鲜" };
            productList.Add(pro);

            pro = new Product();
            pro.Name = "Humam";
            // getJsons writes this price as 1E+07, the same value in exponent form.
            pro.Price = 10000000;
            pro.ExpiryDate = new System.DateTime(2000, 1, 1);
            pro.Sizes = new string[] { "Woman", "Man" };
            productList.Add(pro);
       
            return productList;
        }

		/// <summary>
		/// Matches getJson field for field. The &amp;&amp; in the name stays literal in JSON, while
		/// XmlSerializer writes each &amp; as &amp;amp;.
		/// </summary>
		public static Product getProObj()
        {
			Product product = new Product();
            product.Name = "Mary && Tomy";
            product.Price = 108;
            product.ExpiryDate = new System.DateTime(2018, 8, 8);
            product.Sizes = new string[] { "First", "Second" };
            return product;
       }

        public static string getJsons()
        {
            return "[{\"ttl_name\":\"Clothing\",\"ttl_price\":55.0,\"ttl_expiryDate\":\"2008-08-08T00:00:00\",\"ttl_sizes\":[\"Small\",\"Medium\",\"Large\"]},{\"ttl_name\":\"Food\",\"ttl_price\":78.5,\"ttl_expiryDate\":\"2012-07-07T00:00:00\",\"ttl_sizes\":[\"水果\",\"蔬菜\",\"肉类\",\"海鲜\"]},{\"ttl_name\":\"Humam\",\"ttl_price\":1E+07,\"ttl_expiryDate\":\"2000-01-01T00:00:00\",\"ttl_sizes\":[\"Woman\",\"Man\"]}]";
        }

        public static string getJson()
        {
            return "{\"ttl_name\":\"Mary && Tomy\",\"ttl_price\":108.0,\"ttl_expiryDate\":\"2018-08-08T00:00:00\",\"ttl_sizes\":[\"First\",\"Second\"]}";

        }
    }
      
    [XmlRootAttribute("ttl_Shop")]
	public class Shop
    {
		private Product product;
        private string name;

        [JsonProperty("ttl_Shop_Product")]
        [XmlElement("ttl_Shop_Product")]
		public Product Product
        {
			get { return product; }
			set { product = value; }
        }

        [JsonProperty("ttl_Shop_Name")]
        [XmlElement("ttl_Shop_Name")]
		public string Name
        {
            get { return name; }
            set { name = value; }
        }

		public static Shop getObj()
        {
            Shop shop = new Shop();
			shop.Product = DraveRix.Utils.Product.getProObj();
            // Sets the backing field directly, which is allowed inside the class. The Name setter
            // does no more than this.
            shop.name = "ABCDE";
            return shop;
        }

        /// <summary>
        /// Builds five shops named AAAAA to EEEEE. Each gets its own Product from a fresh getProObj
        /// call, so the products are equal in content but are separate objects.
        /// </summary>
        public static List<Shop> getObjs()
        {
			List<Shop> shopList = new List<Shop>();
            Shop shop = new Shop();
            shop.Product = DraveRix.Utils.Product.getProObj();
			shop.name = "AAAAA";
			shopList.Add(shop);

			shop = new Shop();
            shop.Product = DraveRix.Utils.Product.getProObj();
			shop.name = "BBBBB";
			shopList.Add(shop);

			shop = new Shop();
            shop.Product = DraveRix.Utils.Product.getProObj();
			shop.name = "CCCCC";
			shopList.Add(shop);

			shop = new Shop();
            shop.Product = DraveRix.Utils.Product.getProObj();
			shop.name = "DDDDD";
			shopList.Add(shop);

			shop = new Shop();
            shop.Product = DraveRix.Utils.Product.getProObj();
			shop.name = "EEEEE";
			shopList.Add(shop);

			return shopList;

        }

    }

}
