// Stand-in for the Ixtania web service (app-movil): an ASP.NET Core minimal API on 127.0.0.1 that
// serves every endpoint the data part (002) calls, from data.json beside it. Logins check passwords
// and open sessions, searches filter and page the companies and administrators, cards and reports
// are built from their records, and what users save (profile, password, purchases, wallet,
// research requests, new users) lasts for the server's run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Ixtania.Server
{
    public static class Program
    {
        /// <summary>
        /// The first argument, when given, is the port; otherwise a free one is taken.
        /// </summary>
        public static void Main(string[] args)
        {
            var app = StubServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Ixtania web service listening on " + StubServer.BaseUrl(app));
            app.WaitForShutdown();
        }
    }

    public class Rights
    {
        public string Administradores { get; set; }
        public string AddCartera { get; set; }
        public string Investigado { get; set; }
    }

    public class User
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Ads { get; set; }
        public string Reconnect { get; set; }
        public bool MustChange { get; set; }
        public Rights Rights { get; set; }
    }

    public class Denomination
    {
        public string Nombre { get; set; }
        public string Cod_Tipo_Deno { get; set; }
        public string Cod_Vida_Deno { get; set; }
        public string Tipo_Deno { get; set; }
    }

    public class Company
    {
        public string NIF { get; set; }
        public string Name { get; set; }
        public string Province { get; set; }
        public bool SelfEmployed { get; set; }
        public string Cod_Vida_Deno { get; set; } = "00";
        public List<Denomination> Denominations { get; set; } = new List<Denomination>();
        public Dictionary<string, string> Redirect { get; set; }
        public string Address { get; set; }
        public string Map { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public string Activity { get; set; }
        public int Employees { get; set; }
        public int Capital { get; set; }
        public string Founded { get; set; }
        public string LegalForm { get; set; }
        public string Status { get; set; }
        public int Rating { get; set; }
        public int SectorRating { get; set; }
        public SortedDictionary<string, int> Sales { get; set; } = new SortedDictionary<string, int>();
        public SortedDictionary<string, int> Results { get; set; } = new SortedDictionary<string, int>();
        public Dictionary<string, int?> Products { get; set; } = new Dictionary<string, int?>();
    }

    public class Position
    {
        public string NIF { get; set; }
        public string Role { get; set; }
        public int Since { get; set; }
        public int? Until { get; set; }
        public bool Report { get; set; }
    }

    public class Administrator
    {
        public string Name { get; set; }
        public int Price { get; set; }
        public List<Position> Positions { get; set; } = new List<Position>();
        public Dictionary<string, string> Redirect { get; set; }
    }

    public class WalletService
    {
        public string Servicio { get; set; }
        public string Descripcion { get; set; }
        public bool SelfEmployedOnly { get; set; }
    }

    public class Data
    {
        public int PageSize { get; set; }
        public int SessionMinutes { get; set; }
        public List<User> Users { get; set; }
        public List<Dictionary<string, string>> Provinces { get; set; }
        public List<Dictionary<string, string>> Countries { get; set; }
        public List<Dictionary<string, object>> Literals { get; set; }
        public List<WalletService> WalletServices { get; set; }
        public List<Company> Companies { get; set; }
        public List<Administrator> Administrators { get; set; }
    }

    public class Session
    {
        public User User { get; set; }
        public DateTime LastUsed { get; set; }
        public bool ChangePasswordOnly { get; set; }
    }

    public static class StubServer
    {
        private static readonly CultureInfo Spanish = new CultureInfo("es-ES");
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        private const string EmailPattern = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";
        private const string PasswordPattern = @"^(?=.*[A-Za-z])(?=.*\d)[A-Za-z\d]{6,20}$";

        private static Data data;
        private static readonly object sync = new object();
        private static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private static readonly HashSet<string> purchases = new HashSet<string>();
        private static readonly Dictionary<string, string> wallet = new Dictionary<string, string>();
        private static readonly List<string> researchRequests = new List<string>();

        public static WebApplication Start(int port)
        {
            data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            lock (sync)
            {
                sessions.Clear();
                purchases.Clear();
                wallet.Clear();
                researchRequests.Clear();
            }

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var app = builder.Build();

            app.Use(async (context, next) =>
            {
                try
                {
                    await next();
                }
                catch (Exception e)
                {
                    await Reply(500, 0, "Error interno " + e.GetType().Name).ExecuteAsync(context);
                }
            });

            var api = app.MapGroup("/app-movil");
            api.MapGet("usuario/login", Login);
            api.MapGet("usuario/reconexion", Reconnect);
            api.MapGet("usuario/consulta", UserData);
            api.MapGet("usuario/modifica", SaveUserData);
            api.MapGet("usuario/cambio-pass", ChangePassword);
            api.MapPut("usuario/registro", Register);
            api.MapGet("buscador/empresa", SearchCompanies);
            api.MapGet("buscador/admin", SearchAdministrators);
            api.MapGet("ficha/empresa", CompanyCard);
            api.MapGet("informe/empresa", CompanyReport);
            api.MapGet("ficha/admin", AdministratorCard);
            api.MapGet("informe/admin", AdministratorReport);
            api.MapGet("informe/solicita-investigado", DemandResearch);
            api.MapGet("vigilancia/consulta", WalletRead);
            api.MapGet("vigilancia/alta", WalletAdd);
            api.MapGet("decoder/provincias", () => Reply(200, 1, "OK", ("Provincias", data.Provinces)));
            api.MapGet("decoder/listadopaises", () => Reply(200, 1, "OK", ("Paises", data.Countries)));
            api.MapGet("decoder/literales", () => Reply(200, 1, "OK", ("Literales", data.Literals)));
            app.MapFallback(() => Reply(404, 0, "Servicio no encontrado"));

            app.Start();
            return app;
        }

        public static string BaseUrl(WebApplication app)
        {
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/app-movil/";
        }

        #region Replies

        private static IResult Reply(int status, int resultado, string message, params (string Name, object Value)[] fields)
        {
            return Reply(status, resultado, message, "", fields);
        }

        private static IResult Reply(int status, int resultado, string message, string toast, params (string Name, object Value)[] fields)
        {
            var body = new Dictionary<string, object>
            {
                ["Control"] = new { Resultado = resultado, Cod_Resultado = status, Des_Resultado = message, Toast = toast }
            };
            foreach (var field in fields)
            {
                body[field.Name] = field.Value;
            }
            return Results.Json(body, JsonOptions, "application/json; charset=utf-8", status);
        }

        private static string Q(HttpRequest request, string name)
        {
            return request.Query.TryGetValue(name, out var value) ? value.ToString() : null;
        }

        private static object SessionData(User user, string sessionId)
        {
            return new
            {
                USER_NAME = user.Name,
                ID_SESION = sessionId,
                COD_USUARIO = user.Email,
                ID_RECONEXION = user.Reconnect,
                EMAIL = user.Email,
                Derechos = user.Rights
            };
        }

        private static object Value(string literal, string tipo, object valor)
        {
            return new Dictionary<string, object> { ["Literal"] = literal, ["Tipo"] = tipo, ["Valor"] = valor?.ToString() };
        }

        private static object Group(string literal, IEnumerable<object> values, params (string Name, object Value)[] fields)
        {
            var group = new Dictionary<string, object> { ["Literal"] = literal, ["Valores"] = new { Dato = values.ToList() } };
            foreach (var field in fields)
            {
                group[field.Name] = field.Value;
            }
            return group;
        }

        private static object ParentGroup(string literal, params object[] groups)
        {
            return new { Literal = literal, Valores = new { AGRUPACION_N2 = groups } };
        }

        private static object Link(string lint, string key, string name)
        {
            return new { LINT = lint, LINT_KEY = key, LINT_NAME = name };
        }

        #endregion

        #region Sessions

        private static string NewSession(User user, bool changePasswordOnly = false)
        {
            var id = "S-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            lock (sync)
            {
                sessions[id] = new Session { User = user, LastUsed = DateTime.UtcNow, ChangePasswordOnly = changePasswordOnly };
            }
            return id;
        }

        /// <summary>
        /// The session that u and s name. Without s, a guest (null) when the call allows one and 401
        /// otherwise; an unknown or stale s is 406, so that the client reconnects; an s of another
        /// user is 401 "Sesion expirada", which logs the client out.
        /// </summary>
        private static IResult Authorize(HttpRequest request, bool required, out Session session)
        {
            session = null;
            var id = Q(request, "s");
            if (string.IsNullOrEmpty(id))
            {
                return required ? Reply(401, 0, "Debe iniciar sesión") : null;
            }
            lock (sync)
            {
                if (!sessions.TryGetValue(id, out session) || session.ChangePasswordOnly
                    || DateTime.UtcNow - session.LastUsed > TimeSpan.FromMinutes(data.SessionMinutes))
                {
                    session = null;
                    return Reply(406, 0, "Sesion no valida");
                }
                var user = Q(request, "u");
                if (user != null && !string.Equals(user, session.User.Email, StringComparison.OrdinalIgnoreCase))
                {
                    session = null;
                    return Reply(401, 0, "Sesion expirada");
                }
                session.LastUsed = DateTime.UtcNow;
            }
            return null;
        }

        private static User FindUser(string email)
        {
            return data.Users.FirstOrDefault(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        private static IResult Login(HttpRequest request)
        {
            var user = FindUser(Q(request, "u"));
            if (user == null || user.Password != Q(request, "p"))
            {
                return Reply(401, 0, "Usuario o contraseña incorrectos");
            }
            if (user.MustChange)
            {
                return Reply(301, 0, "Debe cambiar la contraseña",
                    ("Redireccion", Link("TO_CHANGE_PASS", user.Email, NewSession(user, true))));
            }
            return Reply(200, 1, "OK", ("User", SessionData(user, NewSession(user))));
        }

        private static IResult Reconnect(HttpRequest request)
        {
            var user = data.Users.FirstOrDefault(x => x.Reconnect == Q(request, "r"));
            if (user == null)
            {
                return Reply(401, 0, "Reconexion no valida");
            }
            return Reply(200, 1, "OK", ("User", SessionData(user, NewSession(user))));
        }

        #endregion

        #region User

        private static object Profile(User user)
        {
            return new { Nombre = user.Name, Telefono = user.Phone, Email = user.Email, Publicidad = user.Ads };
        }

        /// <summary>
        /// Reads the profile; with an action (ta) it applies the CODE/VALOR pairs of ar first.
        /// </summary>
        private static IResult UserData(HttpRequest request)
        {
            var denied = Authorize(request, true, out var session);
            if (denied != null)
            {
                return denied;
            }
            var user = session.User;
            if (Q(request, "ta") != null)
            {
                var changes = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(Q(request, "ar") ?? "[]");
                foreach (var change in changes)
                {
                    switch (change.GetValueOrDefault("CODE")?.ToUpperInvariant())
                    {
                        case "NOMBRE": user.Name = change.GetValueOrDefault("VALOR"); break;
                        case "TELEFONO": user.Phone = change.GetValueOrDefault("VALOR"); break;
                        case "PUBLICIDAD": user.Ads = change.GetValueOrDefault("VALOR"); break;
                        default: return Reply(400, 0, "Dato no reconocido", "Dato no reconocido");
                    }
                }
            }
            return Reply(200, 1, "OK", ("Datos", Profile(user)));
        }

        private static IResult SaveUserData(HttpRequest request)
        {
            var denied = Authorize(request, true, out var session);
            if (denied != null)
            {
                return denied;
            }
            string name = Q(request, "n") ?? "", phone = Q(request, "t") ?? "", email = Q(request, "e") ?? "";
            if (name.Length == 0 || name.Length > 100 || phone.Length == 0 || phone.Length > 12)
            {
                return Reply(400, 0, "Datos incorrectos", "Nombre y teléfono son obligatorios");
            }
            if (email.Length > 100 || !Regex.IsMatch(email, EmailPattern))
            {
                return Reply(400, 0, "Email no valido", "Email no válido");
            }
            session.User.Name = name;
            session.User.Phone = phone;
            session.User.Ads = Q(request, "a") == "1" ? "1" : "0";
            return Reply(200, 1, "OK", "Datos guardados");
        }

        /// <summary>
        /// Takes a normal session, or the change-password session that a forced change hands out.
        /// </summary>
        private static IResult ChangePassword(HttpRequest request)
        {
            Session session;
            lock (sync)
            {
                sessions.TryGetValue(Q(request, "s") ?? "", out session);
            }
            if (session == null || !session.ChangePasswordOnly)
            {
                var denied = Authorize(request, true, out session);
                if (denied != null)
                {
                    return denied;
                }
            }
            else if (!string.Equals(Q(request, "u"), session.User.Email, StringComparison.OrdinalIgnoreCase))
            {
                return Reply(401, 0, "Sesion expirada");
            }
            if (session.User.Password != Q(request, "p"))
            {
                return Reply(401, 0, "La contraseña actual no es correcta");
            }
            if (!Regex.IsMatch(Q(request, "n") ?? "", PasswordPattern))
            {
                return Reply(400, 0, "Clave no valida", "La nueva contraseña no cumple los requisitos");
            }
            session.User.Password = Q(request, "n");
            session.User.MustChange = false;
            // A new password ends the user's other sessions and the reconnections handed out
            // before it: the devices that hold them log in again.
            session.User.Reconnect = "R-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            lock (sync)
            {
                foreach (var id in sessions.Where(x => x.Value.User == session.User && (x.Value != session || session.ChangePasswordOnly)).Select(x => x.Key).ToList())
                {
                    sessions.Remove(id);
                }
            }
            return Reply(200, 1, "OK", "Contraseña modificada con éxito");
        }

        /// <summary>
        /// Creates a user without rights and opens a session for it. The parameters come in the
        /// query and in the form body.
        /// </summary>
        private static IResult Register(HttpRequest request)
        {
            var form = request.HasFormContentType ? request.Form : null;
            string Field(string name) => Q(request, name) ?? form?[name].ToString();
            string email = Field("e") ?? "", password = Field("p") ?? "";
            if (string.IsNullOrWhiteSpace(Field("n")) || !Regex.IsMatch(email, EmailPattern) || !Regex.IsMatch(password, PasswordPattern))
            {
                return Reply(400, 0, "Datos de registro incorrectos");
            }
            if (FindUser(email) != null)
            {
                return Reply(400, 0, "El email ya está registrado");
            }
            var user = new User
            {
                Email = email,
                Password = password,
                Name = (Field("n") + " " + Field("a")).Trim(),
                Phone = "",
                Ads = "0",
                Reconnect = "R-" + Guid.NewGuid().ToString("N").Substring(0, 12),
                Rights = new Rights { Administradores = "0", AddCartera = "0", Investigado = "0" }
            };
            lock (sync)
            {
                data.Users.Add(user);
            }
            return Reply(200, 1, "OK", ("User", SessionData(user, NewSession(user))));
        }

        #endregion

        #region Searches

        private static string Normalize(string text)
        {
            var decomposed = (text ?? "").Replace(",", " ").ToUpperInvariant().Normalize(NormalizationForm.FormD);
            var plain = new string(decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
            return Regex.Replace(plain, @"\s+", " ").Trim();
        }

        /// <summary>
        /// True when every word of the query is in one of the texts.
        /// </summary>
        private static bool Matches(string query, params string[] texts)
        {
            var all = Normalize(string.Join(" ", texts));
            return Normalize(query).Split(' ', StringSplitOptions.RemoveEmptyEntries).All(all.Contains);
        }

        /// <summary>
        /// A page of rows from the offset f. Posteriores is the offset of the next page, 0 at the end.
        /// </summary>
        private static (List<T> Rows, object Pagination) Page<T>(List<T> rows, HttpRequest request)
        {
            int from = int.TryParse(Q(request, "f"), out var f) ? Math.Max(f, 0) : 0;
            var page = rows.Skip(from).Take(data.PageSize).ToList();
            int next = from + data.PageSize < rows.Count ? from + data.PageSize : 0;
            return (page, new { Totales = rows.Count, Anteriores = from, Tam_Pagina = data.PageSize, Actual = from / data.PageSize + 1, Posteriores = next });
        }

        private static string ProvinceName(string code)
        {
            return data.Provinces.FirstOrDefault(x => int.Parse(x["Codigo"]) == int.Parse(code))?["Literal"];
        }

        /// <summary>
        /// One row per denomination of each company (its name, then its brands and former names)
        /// that matches q, m (1 companies, 2 self-employed) and p (province); 206 when none does.
        /// </summary>
        private static IResult SearchCompanies(HttpRequest request)
        {
            var denied = Authorize(request, false, out _);
            if (denied != null)
            {
                return denied;
            }
            string q = Q(request, "q") ?? "", m = Q(request, "m"), p = Q(request, "p");
            var rows = data.Companies
                .Where(c => m != "1" || !c.SelfEmployed)
                .Where(c => m != "2" || c.SelfEmployed)
                .Where(c => string.IsNullOrEmpty(p) || int.Parse(c.Province) == int.Parse(p))
                .SelectMany(c => new[] { new Denomination { Nombre = c.Name, Cod_Tipo_Deno = "00", Cod_Vida_Deno = c.Cod_Vida_Deno } }
                    .Concat(c.Denominations)
                    .Where(d => Matches(q, d.Nombre, c.Name, c.NIF, c.Address, c.Activity))
                    .Select(d => new
                    {
                        c.NIF,
                        d.Nombre,
                        Cod_Prov = int.Parse(c.Province),
                        Provincia = ProvinceName(c.Province),
                        d.Cod_Tipo_Deno,
                        Deno_B = c.Name,
                        Ventas = c.Sales.Count == 0 ? 0 : c.Sales.Values.Last() / 1000000,
                        d.Cod_Vida_Deno,
                        Autonomo = c.SelfEmployed ? "1" : "0",
                        d.Tipo_Deno
                    }))
                .OrderBy(x => x.Nombre, StringComparer.Ordinal)
                .ToList();
            if (rows.Count == 0)
            {
                return Reply(206, 0, "Sin resultados");
            }
            var (page, pagination) = Page(rows, request);
            return Reply(200, 1, "OK", ("Dato_Listado", new { Paginacion = pagination, Empresas = page }));
        }

        private static IResult SearchAdministrators(HttpRequest request)
        {
            var denied = Authorize(request, false, out _);
            if (denied != null)
            {
                return denied;
            }
            var rows = data.Administrators
                .Where(a => Matches(Q(request, "q") ?? "", new[] { a.Name }.Concat(a.Positions.Select(x => x.Role + " " + FindCompany(x.NIF)?.Name)).ToArray()))
                .OrderBy(a => a.Name, StringComparer.Ordinal)
                .Select(a => new { Nombre = a.Name })
                .ToList();
            if (rows.Count == 0)
            {
                return Reply(206, 0, "Sin resultados");
            }
            var (page, pagination) = Page(rows, request);
            return Reply(200, 1, "OK", ("Dato_Listado", new { Paginacion = pagination, Admins = page }));
        }

        #endregion

        #region Cards and reports

        private static Company FindCompany(string nif)
        {
            return data.Companies.FirstOrDefault(x => x.NIF == nif?.Trim());
        }

        private static Administrator FindAdministrator(string name)
        {
            return data.Administrators.FirstOrDefault(x => Normalize(x.Name) == Normalize(name));
        }

        private static string Euros(int amount)
        {
            return amount.ToString("N0", Spanish) + " €";
        }

        /// <summary>
        /// The price the user pays for a product: 0 once bought; null when it is not offered.
        /// </summary>
        private static int? Price(User user, string key, string product, int? listPrice)
        {
            if (listPrice == null)
            {
                return null;
            }
            lock (sync)
            {
                return user != null && purchases.Contains(user.Email + "|" + key + "|" + product) ? 0 : listPrice;
            }
        }

        private static void Buy(User user, string key, string product)
        {
            lock (sync)
            {
                purchases.Add(user.Email + "|" + key + "|" + product);
            }
        }

        private static object BuyData(User user, Company company, string product)
        {
            var price = Price(user, company.NIF, product, company.Products.GetValueOrDefault(product));
            return new { Nombre = company.Name, Producto = product, Disponible = price == null ? "0" : "1", Precio = (price ?? 0).ToString() };
        }

        private static object Chart(string literal, string titleY, IEnumerable<KeyValuePair<string, int>> points)
        {
            return new
            {
                Literal = literal,
                Tipo = "GRAFICO",
                Titulo_X = "año",
                Titulo_Y = titleY,
                Valores = points.Select(x => new { X = x.Key, Y = x.Value.ToString() }).ToList()
            };
        }

        private static IResult Redirect(Dictionary<string, string> redirect)
        {
            return Reply(301, 0, "Redireccion", ("Redireccion", redirect), ("Facturacion", new object[0]), ("Etiqueta", new { Agrupacion = new object[0] }));
        }

        /// <summary>
        /// The company card: contact (hidden from guests), administrators, activity, indicators
        /// under a header (last year, solvency, the sales legend), solvency scale and sales chart,
        /// with the report offered at the user's price.
        /// </summary>
        private static IResult CompanyCard(HttpRequest request)
        {
            var denied = Authorize(request, false, out var session);
            if (denied != null)
            {
                return denied;
            }
            var company = FindCompany(Q(request, "q"));
            if (company == null)
            {
                return Reply(206, 0, "Sin resultados");
            }
            if (company.Redirect != null)
            {
                return Redirect(company.Redirect);
            }
            var user = session?.User;
            object Hidden(string literal) => new { Literal = literal, Tipo = "CAPADO", Valor = "Regístrese para ver este dato", Redireccion = Link("", "", "") };

            var contact = new List<object>
            {
                Value("Razón social", "TXT", company.Name),
                Value("NIF", "TXT", company.NIF),
                new { Literal = "Domicilio", Tipo = "DIRECC", Valor = company.Address, Valor_Google = company.Map },
                user == null ? Hidden("Teléfono") : Value("Teléfono", "TLF", company.Phone)
            };
            if (company.Fax != null)
            {
                contact.Add(Value("Fax", "FAX", company.Fax));
            }
            contact.Add(user == null ? Hidden("Email") : Value("Email", "EMAIL", company.Email));
            if (!string.IsNullOrEmpty(company.Web))
            {
                contact.Add(Value("Web", "URL", company.Web));
            }

            var groups = new List<object> { Group("Datos de contacto", contact) };
            var administrators = data.Administrators
                .SelectMany(a => a.Positions.Where(x => x.NIF == company.NIF && x.Until == null)
                    .Select(x => new { Literal = a.Name, Tipo = "TXT", Valor = x.Role, Redireccion = Link("TO_FICHA_ADM", "", a.Name) }))
                .ToList();
            if (administrators.Count > 0)
            {
                groups.Add(Group("Administradores", administrators, ("Tipo", "lista")));
            }
            groups.Add(Group("Actividad", new[]
            {
                Value("CNAE", "TXT", company.Activity),
                Value("Empleados", "NUM", company.Employees),
                Value("Capital social", "EUR", company.Capital),
                Value("Constitución", "TXT", company.Founded),
                Value("Forma jurídica", "TXT", company.LegalForm)
            }, ("Introduccion", "Actividad y datos registrales"), ("Ayuda", "Datos del Registro Mercantil")));

            if (company.Sales.Count > 1)
            {
                var years = company.Sales.Keys.ToList();
                int last = company.Sales[years[^1]], previous = company.Sales[years[^2]];
                var trend = last >= previous ? "ICO_UP" : "ICO_DOWN";
                var header = new
                {
                    literal = "Situación",
                    Valores = new
                    {
                        Dato = new object[]
                        {
                            new { Literal = "Último ejercicio:", Valor = years[^1] },
                            new { Literal = "Solvencia", Valor = "Empresa: " + company.Rating, Valor2 = "Media del sector: " + company.SectorRating },
                            new { Literal = "Leyenda", Valor = last >= previous ? "Ventas al alza" : "Ventas a la baja", Valor2 = "frente a " + years[^2], Id_Icono = trend, Duracion = (12 * years.Count).ToString() }
                        }
                    }
                };
                groups.Add(ParentGroup("Situación", Group("Indicadores", new object[]
                {
                    new { Literal = "Ventas " + years[^1], Tipo = "TXT", Valor = Euros(last), Id_Icono = trend, Valor_2 = "en " + years[^2] + ": " + Euros(previous) },
                    new { Literal = "Estado", Tipo = "TXT", Valor = company.Status, Id_Icono = company.Status == "Activa" ? "ICO_PELOTA_VERDE" : "ICO_PELOTA_ROJA", Valor_2 = "desde " + company.Founded }
                }, ("Distribucion", "ventas_resultados"), ("cabecera", header))));
                groups.Add(Group("Solvencia", new[]
                {
                    Value("Empresa", "NUM", company.Rating),
                    Value("Media del sector", "NUM", company.SectorRating),
                    Value("Sector", "TXT", company.Activity)
                }, ("Tipo", "escala"), ("Escala", Enumerable.Range(1, 4).Select(i => new { Valor = "ABCD".Substring(i - 1, 1), Valor_Sector = i.ToString(), Rango = (5 - i).ToString() }).ToList())));
                groups.Add(Group("Evolución de ventas", new[] { Chart("Ventas", "miles €", company.Sales.Select(x => new KeyValuePair<string, int>(x.Key, x.Value / 1000))) }));
            }

            return Reply(200, 1, "OK", ("Facturacion", new[] { BuyData(user, company, "informe") }), ("Etiqueta", new { Agrupacion = groups }));
        }

        /// <summary>
        /// The company report, for users only (guests are sent to register). Fetching it buys the
        /// report; each section asked for with its flag (rai, ebe, icired, rij) is added and bought,
        /// and the sections not asked for are offered as buy buttons.
        /// </summary>
        private static IResult CompanyReport(HttpRequest request)
        {
            var denied = Authorize(request, false, out var session);
            if (denied != null)
            {
                return denied;
            }
            var company = FindCompany(Q(request, "q"));
            if (company == null || company.Products.GetValueOrDefault("informe") == null)
            {
                return Reply(206, 0, "Sin resultados");
            }
            if (session == null)
            {
                return Redirect(new Dictionary<string, string> { ["LINT"] = "TO_REG", ["LINT_KEY"] = "", ["LINT_NAME"] = "" });
            }
            var user = session.User;
            Buy(user, company.NIF, "informe");

            var lastYear = company.Sales.Keys.LastOrDefault();
            var groups = new List<object>
            {
                Group("Resumen", new[]
                {
                    Value("Estado", "TXT", company.Status),
                    Value("Ventas " + lastYear, "EUR", lastYear == null ? 0 : company.Sales[lastYear])
                }, ("Introduccion", "Informe de " + company.Name))
            };
            if (company.Results.Count > 0)
            {
                var years = company.Results.Keys.ToList();
                var year = years[^1];
                var before = years.Count > 1 ? years[^2] : year;
                int sales = company.Sales.GetValueOrDefault(year), result = company.Results[year];
                string Icon(int now, int then) => now >= then ? "sube_verde" : "baja_rojo";
                groups.Add(ParentGroup("Posicionamiento financiero",
                    Group("Ventas y resultados", new object[]
                    {
                        new { Literal = "Ventas " + year, Tipo = "TXT", Valor = Euros(sales), Id_Icono = Icon(sales, company.Sales.GetValueOrDefault(before)), Valor_2 = company.Sales.GetValueOrDefault(before).ToString() },
                        new { Literal = "Resultado " + year, Tipo = "TXT", Valor = Euros(result), Id_Icono = Icon(result, company.Results[before]), Valor_2 = company.Results[before].ToString() }
                    }, ("Distribucion", "ventas_resultados"), ("Tipo", "VALORES_BURSATILES")),
                    Group("Ratios", new object[]
                    {
                        new { Literal = "Margen", Tipo = "NUM", Valor = (result * 100 / Math.Max(sales, 1)) + " %", Id_Icono = "ICO_SAME", Valor_2 = "sobre ventas" },
                        new { Literal = "Ventas por empleado", Tipo = "NUM", Valor = Euros(sales / Math.Max(company.Employees, 1)), Id_Icono = "ICO_SAME", Valor_2 = "por empleado" }
                    }, ("Distribucion", "ratios"), ("Tipo", "VALORES_BURSATILES_RIESGO"))));
            }
            groups.Add(ParentGroup("Histórico", new
            {
                Literal = "Ejercicios",
                Distribucion = "slide",
                Valores = new { AGRUPACION_N3 = company.Sales.Select(x => Group(x.Key, new[] { Value("Ventas", "EUR", x.Value) }, ("Tipo", "ejercicio"))).ToList() }
            }));

            var offers = new List<object>();
            foreach (var section in new[] { "rai", "ebe", "icired", "rij" })
            {
                if (company.Products.GetValueOrDefault(section) == null)
                {
                    continue;
                }
                if (Q(request, section) == "1")
                {
                    Buy(user, company.NIF, section);
                    groups.Add(Group("Informe " + section.ToUpperInvariant(), new[]
                    {
                        Value("Incidencias registradas", "NUM", company.Rating - 1),
                        Value("Importe pendiente", "EUR", (company.Rating - 1) * 1500),
                        Value("Fuente", "TXT", "Registro " + section.ToUpperInvariant())
                    }));
                }
                else
                {
                    offers.Add(new { Literal = "Informe " + section.ToUpperInvariant(), Tipo = "COMPRA", Valor = Euros(Price(user, company.NIF, section, company.Products[section]).Value), Parametro = section });
                }
            }
            if (offers.Count > 0)
            {
                groups.Add(ParentGroup("Informes adicionales", Group("Disponibles", offers, ("Distribucion", "scroll"))));
            }

            var billing = new[] { "informe", "rai", "ebe", "icired", "rij" }.Select(x => BuyData(user, company, x)).ToList();
            return Reply(200, 1, "OK", ("Facturacion", billing), ("Etiqueta", new { Agrupacion = groups }));
        }

        private static IEnumerable<object> PositionValues(IEnumerable<Position> positions)
        {
            return positions.Select(x =>
            {
                var company = FindCompany(x.NIF);
                var period = x.Until == null ? " desde " + x.Since : " " + x.Since + "-" + x.Until;
                return new { Literal = company.Name, Tipo = "TXT", Valor = x.Role + period, Redireccion = Link(x.Report ? "TO_INF_EMP" : "TO_FICHA_EMP", company.NIF, company.Name) };
            });
        }

        private static IResult AdministratorCard(HttpRequest request)
        {
            var denied = Authorize(request, false, out var session);
            if (denied != null)
            {
                return denied;
            }
            var administrator = FindAdministrator(Q(request, "q"));
            if (administrator == null)
            {
                return Reply(200, 0, "Administrador no encontrado", ("Etiqueta", new { Agrupacion = new object[0] }));
            }
            if (administrator.Redirect != null)
            {
                return Redirect(administrator.Redirect);
            }
            var groups = new List<object>
            {
                Group("Datos del administrador", new[] { Value("Nombre", "TXT", administrator.Name), Value("Cargos", "NUM", administrator.Positions.Count) }),
                Group("Cargos vigentes", PositionValues(administrator.Positions.Where(x => x.Until == null))),
                Group("Cargos históricos", PositionValues(administrator.Positions.Where(x => x.Until != null)))
            };
            var price = Price(session?.User, administrator.Name, "informe", administrator.Price);
            var billing = new[] { new { Nombre = administrator.Name, Producto = "informe", Disponible = "1", Precio = price.ToString() } };
            return Reply(200, 1, "OK", ("Facturacion", billing), ("Etiqueta", new { Agrupacion = groups }));
        }

        private static IResult AdministratorReport(HttpRequest request)
        {
            var denied = Authorize(request, true, out var session);
            if (denied != null)
            {
                return denied;
            }
            var administrator = FindAdministrator(Q(request, "n"));
            if (administrator == null || administrator.Redirect != null)
            {
                return Reply(206, 0, "Sin resultados");
            }
            Buy(session.User, administrator.Name, "informe");
            var provinces = administrator.Positions.Select(x => ProvinceName(FindCompany(x.NIF).Province)).Distinct();
            var groups = new List<object>
            {
                Group("Resumen", new[]
                {
                    Value("Cargos vigentes", "NUM", administrator.Positions.Count(x => x.Until == null)),
                    Value("Cargos históricos", "NUM", administrator.Positions.Count(x => x.Until != null)),
                    Value("Provincias", "TXT", string.Join(", ", provinces))
                }),
                Group("Empresas vinculadas", PositionValues(administrator.Positions)),
                Group("Cargos por año", new[] { Chart("Cargos", "cargos", administrator.Positions.GroupBy(x => x.Since).OrderBy(x => x.Key).Select(x => new KeyValuePair<string, int>(x.Key.ToString(), x.Count()))) })
            };
            return Reply(200, 1, "OK", ("Etiqueta", new { Agrupacion = groups }));
        }

        #endregion

        #region Research and wallet

        private static IResult DemandResearch(HttpRequest request)
        {
            var denied = Authorize(request, true, out var session);
            if (denied != null)
            {
                return denied;
            }
            if (session.User.Rights.Investigado != "1")
            {
                return Reply(401, 0, "No tiene permiso para solicitar investigaciones");
            }
            var text = Q(request, "p") ?? "";
            if (FindCompany(Q(request, "cif")) == null || text.Trim().Length == 0 || text.Length > 1000)
            {
                return Reply(400, 0, "Peticion incorrecta", "Petición incorrecta");
            }
            int number;
            lock (sync)
            {
                researchRequests.Add(session.User.Email + "|" + Q(request, "cif") + "|" + text + "|" + Q(request, "t"));
                number = researchRequests.Count;
            }
            return Reply(200, 1, "OK", $"Solicitud nº {number} registrada");
        }

        private static IResult WalletReply(User user, Company company, string toast)
        {
            string selected;
            lock (sync)
            {
                selected = wallet.GetValueOrDefault(user.Email + "|" + company.NIF);
            }
            var options = data.WalletServices.Select(x => new
            {
                x.Descripcion,
                x.Servicio,
                Disponible = !x.SelfEmployedOnly || company.SelfEmployed ? "1" : "0",
                Seleccionado = x.Servicio == selected ? "1" : "0"
            });
            return Reply(200, 1, "OK", toast, ("Vigilancia", options.ToList()));
        }

        /// <summary>
        /// The user's company for the wallet, or the reply that stops the call.
        /// </summary>
        private static IResult WalletCompany(HttpRequest request, out User user, out Company company)
        {
            company = null;
            user = null;
            var denied = Authorize(request, true, out var session);
            if (denied != null)
            {
                return denied;
            }
            user = session.User;
            if (user.Rights.AddCartera != "1")
            {
                return Reply(401, 0, "No tiene permiso para usar la cartera");
            }
            company = FindCompany(Q(request, "cif"));
            return company == null ? Reply(206, 0, "Sin resultados") : null;
        }

        private static IResult WalletRead(HttpRequest request)
        {
            return WalletCompany(request, out var user, out var company) ?? WalletReply(user, company, "");
        }

        /// <summary>
        /// Keeps the level chosen for the company; "none" takes it out of the wallet.
        /// </summary>
        private static IResult WalletAdd(HttpRequest request)
        {
            var stop = WalletCompany(request, out var user, out var company);
            if (stop != null)
            {
                return stop;
            }
            var level = Q(request, "n");
            var key = user.Email + "|" + company.NIF;
            if (level == "none")
            {
                lock (sync)
                {
                    wallet.Remove(key);
                }
                return WalletReply(user, company, "Empresa eliminada de su cartera");
            }
            var service = data.WalletServices.FirstOrDefault(x => x.Servicio == level);
            if (service == null || (service.SelfEmployedOnly && !company.SelfEmployed))
            {
                return Reply(400, 0, "Servicio no disponible", "Servicio no disponible para esta empresa");
            }
            lock (sync)
            {
                wallet[key] = level;
            }
            return WalletReply(user, company, "Empresa añadida a su cartera");
        }

        #endregion
    }
}
