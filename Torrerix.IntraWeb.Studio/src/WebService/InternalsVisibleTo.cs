[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IWS.Tests")]
