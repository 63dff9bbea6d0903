// Console stand-in for Windows' certificate selection dialog (X509Certificate2UI), which Mono does not
// implement. It is compiled into the library only when not building on Windows: it lists the certificates
// on the console and reads the number of the chosen one.
namespace System.Security.Cryptography.X509Certificates
{
    internal static class X509Certificate2UI
    {
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag, IntPtr hwndParent)
        {
            Console.WriteLine(title);
            Console.WriteLine(message);
            for (int i = 0; i < certificates.Count; i++)
            {
                Console.WriteLine("{0}. {1} ({2})", i + 1, certificates[i].Subject, certificates[i].SerialNumber);
            }

            // an empty answer or a number that is not listed means the dialog was cancelled
            var selected = new X509Certificate2Collection();
            int number;
            if (int.TryParse(Console.ReadLine(), out number) && number >= 1 && number <= certificates.Count)
            {
                selected.Add(certificates[number - 1]);
            }
            return selected;
        }
    }
}
