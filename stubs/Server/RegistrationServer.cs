// Stand-in for the portal's device registration REST API: POST /mobile/device/register and /unregister with {jwt, token};
// it keeps the push tokens registered for each JWT and prints each change.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace StandIn
{
    public static class RegistrationServer
    {
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var tokens = new Dictionary<string, HashSet<string>>();
            app.MapPost("/mobile/device/{method}", (string method, Registration body) =>
            {
                if (method != "register" && method != "unregister")
                {
                    return Results.NotFound();
                }
                if (string.IsNullOrEmpty(body?.Jwt) || string.IsNullOrEmpty(body.Token))
                {
                    Console.WriteLine($"[server] {method}: 400, jwt and token are required");
                    return Results.BadRequest();
                }
                lock (tokens)
                {
                    if (!tokens.TryGetValue(body.Jwt, out var registered))
                    {
                        tokens[body.Jwt] = registered = new HashSet<string>();
                    }
                    if (method == "register")
                    {
                        registered.Add(body.Token);
                    }
                    else
                    {
                        registered.Remove(body.Token);
                    }
                    Console.WriteLine($"[server] {method} {body.Token} for {body.Jwt}: now [{string.Join(", ", registered)}]");
                }
                return Results.Ok();
            });
            app.Urls.Add(url);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public record Registration(string Jwt, string Token);
    }
}
