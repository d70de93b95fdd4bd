// Stand-in for the LANTALIA cloud file service that 007_ZeusApi talks to (the real service cannot be
// had). ASP.NET Core on Kestrel, every call under /lantalia/. Start:
//   dotnet run --project stubs/ZeusServer -- --urls http://127.0.0.1:5080 --seed $PWD/stubs/ZeusServer/seed.example.json --files $PWD/cloudfiles
// (dotnet run starts in the project folder, so give the paths whole). <files>/<file space ShortName>/ holds the
// files of each file space, e.g. cloudfiles/sync/ for the example seed.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace ZeusServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// "--seed" and "--files" are read from the command line like "--urls". Query values and
        /// form fields are merged, field names matched case-insensitively.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var service = new ZeusService(app.Configuration["seed"], app.Configuration["files"]);

            app.MapMethods("/lantalia/{api}", new[] { "GET", "POST" }, async (HttpContext context, string api) =>
            {
                var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var item in context.Request.Query)
                    parameters[item.Key] = item.Value.ToString();
                if (context.Request.HasFormContentType)
                    foreach (var item in await context.Request.ReadFormAsync())
                        parameters[item.Key] = item.Value.ToString();
                return service.Handle(api.ToLowerInvariant(), parameters, context.Request.Cookies["ticket"]);
            });
            return app;
        }
    }
}
