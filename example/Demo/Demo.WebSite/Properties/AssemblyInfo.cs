[assembly: System.Reflection.AssemblyTitle("Demo.WebSite")]
