using System.Runtime.CompilerServices;

// The test project (tests/Tests.csproj) reaches the internal BLL helpers.
[assembly: InternalsVisibleTo("Tests")]
