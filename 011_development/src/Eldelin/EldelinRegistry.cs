/*
 * Stores string values as one small file per key under root/product/key, with double, int, long
 * and bool views built on the string value. A read looks first at the value cached by the last
 * successful write, then at a command-line argument named like the key, then at the file, and
 * falls back to the empty string. A write trims the value, writes a temporary file and moves it
 * over the target with Utils.AtomicFileMove. Static helpers list, print and delete product
 * directories under a root that defaults to a Database/Registry folder in the local application
 * data directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Eldelin
{
	public class EldelinRegistry
	{
        static string __defaultroot;
        public static string DefaultRoot {
            get {
                // The first read picks the default and goes through the setter, so the directory
                // is created as a side effect.
                if (__defaultroot == null) {
                    EldelinRegistry.DefaultRoot=Path.Combine(Path.Combine(Base.Utils.GetLocalApplicationDataDirectory(), "Database"), "Registry");
                }
                return __defaultroot;
            }
            set {
                __defaultroot = value;
                Directory.CreateDirectory(__defaultroot);
            }
        }
        EldelinRegistry() {}

        public EldelinRegistry(string root, string product, string key): this()
        {
            // Unlike the two-argument constructor, this one accepts an empty product, which
            // EldelinSettings uses to keep keys directly in the root.
            if (root == null || product == null || key == null || key == "") {
                throw new ArgumentException();
            }
            _root = root;
            // Only the root is created here; the product directory is created on the first write.
            Directory.CreateDirectory(_root);
            Product = product;
            Key = key;
        }

        public EldelinRegistry(string product, string key): this()
        {
            if (product == null) {
                throw new ArgumentException("product");
            } else if (key == null) {
                throw new ArgumentException("key");
            } else if (key == "") {
                throw new ArgumentException("key (empty)");
            }
            _root = EldelinRegistry.DefaultRoot;
            Product = product;
            Key = key;
        }

        public static EldelinRegistry Get(string product, string key) => new EldelinRegistry(product, key);


        public static string[] GetProducts() => GetProducts(DefaultRoot);

        /// <summary>
        /// Products are the subdirectory names of the root; a missing root gives an empty array.
        /// </summary>
        public static string[] GetProducts(string root) {
            List<string> l = new List<string>();
            if (Directory.Exists(root)) {
                foreach (var d in Directory.GetDirectories(root)) {
                    l.Add(Path.GetFileName(d));
                }
            }
            return l.ToArray();
        }

        public static string[] GetProperties(string product) => GetProperties(DefaultRoot, product);

        /// <summary>
        /// Property names are the plain file names in the product directory, without their path.
        /// </summary>
        public static string[] GetProperties(string root, string product)
        {
            var path = Path.Combine(root, product);
            var l = new List<string>();
            if (Directory.Exists(path)) {
                foreach (var d in Directory.GetFiles(path)) {
                    l.Add(Path.GetFileName(d));
                }
            }
            return l.ToArray();
        }

        public static string ListProduct(string product) => ListProduct(DefaultRoot, product);

        public static string ListProduct(string root, string product)
        {
            var sb = new StringBuilder();
            // Both separator styles are mapped to the platform's. One leading separator is then
            // dropped, so Path.Combine does not treat product as a rooted path and discard root.
            product = product.Replace("/",Path.DirectorySeparatorChar.ToString());
            product = product.Replace("\\",Path.DirectorySeparatorChar.ToString());
            if (product.Length > 0 && product[0] == Path.DirectorySeparatorChar) {
                product = product.Substring(1);
            }
            string path = Path.Combine(root, product);
            if (!Directory.Exists(path)) {
                return "";
            }
            // Entries are shown relative to root by cutting off root's length. Example: root "/r"
            // and product "a/b" give the heading "Listing /a/b".
            sb.AppendFormat("Listing {0}\n",path.Substring(root.Length));
            foreach (var d in Directory.GetDirectories(path)) {
                var s = d.Substring(root.Length);
                sb.AppendFormat("    + {0}{1}\n",s, Path.DirectorySeparatorChar);
            }
            foreach (var f in Directory.GetFiles(path)) {
                using (StreamReader sr = new StreamReader(File.OpenRead(f))) {
                    // Only the first, untrimmed line of each file is shown, which is the line
                    // GetString reads.
                    sb.AppendFormat("    {0} :: {1}\n", Path.GetFileName(f), sr.ReadLine());
                }
            }
            return sb.ToString();
        }

        public static void DeleteProduct(string product) => DeleteProduct(DefaultRoot, product);

        public static void DeleteProduct(string root, string product)
        {
            // Removes the product directory recursively; any failure, including a missing
            // directory, is ignored.
            try {
                Directory.Delete(Path.Combine(root, product), true);
            } catch {
            }
        }


        public string MultiLineString => GetMultiLineString();

        public string String {
            get => GetString();
            set => SetString(value);
        }
        public double Double {
            get {
                double dversion;
                // TryParse leaves 0 in its out value on failure, so a missing or unparsable value
                // reads as 0; Int and Long behave the same way.
                double.TryParse(String, out dversion);
                return dversion;
            }
            set => String=value.ToString();
        }
        public int Int {
            get {
                int iversion;
                int.TryParse(String, out iversion);
                return iversion;
            }
            set => String=value.ToString();
        }
        public long Long {
            get {
                long lversion;
                long.TryParse(String, out lversion);
                return lversion;
            }
            set => String=value.ToString();
        }
        public bool Bool {
            get {
                string s = String;
                int i;
                // Uses the same rule as EldelinCommandLine.GetBool: "true" in any letter case or a
                // nonzero integer. The setter stores "1" or "0".
                if (s.ToLower() == "true") {
                    return true;
                }
                return Int32.TryParse(s, out i) && i != 0;
            }
            set => String=value?"1":"0";
        }
        public bool Exists {
            get {
                // A command-line argument named like the key counts as existing even when no file
                // is present.
                if (EldelinCommandLine.Get(Key) != null) {
                    return true;
                }
                return File.Exists(Path.Combine(Path.Combine(_root, Product), Key));
            }
        }

        public void Delete()
        {
            try {
              // The cache is cleared first, so later reads fall through to the command line or the
              // file even if the deletion fails.
              _value = null;
              File.Delete(Path.Combine(Path.Combine(_root, Product), Key));
            }
            catch {
            }
        }

        string GetString() {
            if (_value != null) {
                return _value;
            }
            // The command-line lookup uses Key alone, so one argument overrides this key in every
            // product.
            var s = EldelinCommandLine.Get(Key);
            if (s != null) {
                return s;
            }
            s = Path.Combine(Path.Combine(_root, Product), Key);
            if (File.Exists(s)) {
                try {
                    using (StreamReader sr = new StreamReader(s)) {
                        var ret = sr.ReadLine();
                        // Only the first line is returned, trimmed. For an empty file ReadLine
                        // returns null, the exception from Trim is caught, and the result is the
                        // empty string.
                        return ret.Trim();
                    }
                }
                catch {}
            }
            return "";
        }
        /// <summary>
        /// Uses the same lookup order as GetString but returns the whole file untrimmed. A value
        /// cached by SetString is still the trimmed one.
        /// </summary>
        string GetMultiLineString() {
            if (_value != null) {
                return _value;
            }
            var s = EldelinCommandLine.Get(Key);
            if (s != null) {
                return s;
            }
            s = Path.Combine(Path.Combine(_root, Product), Key);
            if (File.Exists(s)) {
                try {
                    using (StreamReader sr = new StreamReader(s)) {
                        return sr.ReadToEnd();
                    }
                }
                catch {}
            }
            return "";        
        }

        void SetString(string v)
        {
            try {
                // Trimming keeps a written single-line value equal to what GetString later reads
                // back.
                v=v.Trim();
                string path = Path.Combine(_root, Product);
                // A failure to create the directory is ignored here; the write below then fails
                // and is reported by the outer handler.
                try {
                    Directory.CreateDirectory(path);
                }
                catch {}
                path=Path.Combine(path, Key);
                // The value goes to a .tmp file beside the target and is then moved over it with
                // Utils.AtomicFileMove, rather than being written in place.
                File.WriteAllText(path+".tmp", v);
                Utils.AtomicFileMove(path+".tmp", path);
                // The cache changes only after the file write and move succeed, so a failed write
                // leaves earlier reads unchanged.
                _value = v;
            }
            catch (Exception ex) {
                // logger not available
                Debug.WriteError("could not write key: "+Key+" = "+v+" -- "+ex);
            }
        }

        public string Product {get; private set;}
        public string Key {get; private set;}
        string _root;
        //
        // if we've never read from the file, this is null, else the last
        // string we read from the file.
        string? _value;
    }
}
