using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using LANTALIA = ZeusApi.LANTALIA;
using System.IO;

namespace ZeusApi
{
    /// <summary>
    /// Holds the server address and session state; every request is sent with the ticket cookie and
    /// the client-type form field.
    /// </summary>
    public class ZeusClient
    {
        public string AuthorizationTicket { get; private set; } = null;
        public string FilespaceId { get; private set; } = null;

        public string ServerUrl { get; set; } = null;
        public string CentralUrl { get; set; } = null;

        private string ClientTypeString { get; set; } = null;

        /// <summary>
        /// The parameterless constructor also sets CentralUrl; the other constructor leaves
        /// CentralUrl null.
        /// </summary>
        public ZeusClient()
        {
            ServerUrl = "https://www.connectedsite.example";
            CentralUrl = "https://central.example";
        }
        public ZeusClient(string serverUrl)
        {
            ServerUrl = serverUrl;
        }

        /// <summary>
        /// The string chosen here is added as the "clienttype" field of every POST body.
        /// </summary>
        private void SetClientTypeString(ClientType clientType)
        {
            switch (clientType)
            {
                case ClientType.Sync:
                    ClientTypeString = "spcsync-pc";
                    break;
                case ClientType.SyncMobile:
                    ClientTypeString = "spcsync-mobile";
                    break;
                case ClientType.SyncTablet:
                    ClientTypeString = "spsync-tablet";
                    break;
                case ClientType.Web:
                    ClientTypeString = "spc-web";
                    break;
                case ClientType.iOS:
                    ClientTypeString = "spc-ios";
                    break;
                case ClientType.Android:
                    ClientTypeString = "spc-android";
                    break;
                default:
                    ClientTypeString = "spc-unknown";
                    break;
            }
        }

        /// <summary>
        /// Each call creates a new HttpClient and handler, and callers dispose it after every
        /// request.
        /// </summary>
        public HttpClient GetHttpClient()
        {
            HttpClientHandler handler = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.GZip
            };

            HttpClient httpClient = new HttpClient(handler);
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            // Relative api names resolve under "/lantalia/"; the trailing slash is needed so they are
            // appended rather than replacing the last path segment.
            Uri uri = new Uri(ServerUrl + "/lantalia/");
            var cookieJar = new CookieContainer();
            handler.CookieContainer = cookieJar;

            // The session ticket is sent as a cookie, not as a form field.
            if (AuthorizationTicket != null)
                cookieJar.Add(uri, new Cookie("ticket", AuthorizationTicket));

            httpClient.BaseAddress = uri;
            return httpClient;
        }

        public FormUrlEncodedContent NewBodyContent(List<KeyValuePair<string,string>> parameters)
        {
            List<KeyValuePair<string, string>> body = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("clienttype", ClientTypeString)
            };
            // Caller parameters follow clienttype; the parameters must not include their own
            // clienttype entry.
            body.AddRange(parameters);
            return new FormUrlEncodedContent(body);
        }

        public Boolean IsServiceAlive()
        {
            try
            {
                using (HttpClient httpClient = GetHttpClient())
                {

                    // Blocks on .Result, so calling this from a synchronizing context can
                    // deadlock.
                    var task = httpClient.GetAsync("noop");
                    var response = task.Result;

                    int code = (int)response.StatusCode;
                    // Status codes from 100 to 399 count as alive; any exception also counts as
                    // not alive.
                    if (code >= 100 && code < 400)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                //Do Nothing here
            }

            return false;
        }

        internal void EnsureApiSuccess(HttpStatusCode status, LANTALIA.IApiResponse response, string api)
        {
            // Only 200 counts as success; any other status throws an exception.
            if (status == HttpStatusCode.OK)
                return;

            if(response == null)
            {
                // No content in our reply so we really don't know what went wrong
                throw new ZeusApiNetworkException("UNKNOWN");
            }

            // Checked before the switch so that an expired ticket always maps to the unauthorized
            // exception.
            if (response.ErrorId == "NOT_AUTHENTICATED")
            {
                throw new ZeusApiUnauthorizedException();
            }

            switch (response.ErrorId)
            {
                case "INFORMATION_DOES_NOT_MATCH":
                case "PASSWORD_HAS_INVALID_CHARACTER":
                case "PARAM_MUST_NOT_BE_EMPTY":
                case "PARAM_MUST_NOT_BE_NULL":
                case "MALFORMED_PATH":
                    throw new ZeusApiParameterException(response.Message);

                case "INVALID_MAIL_ADDRESS":
                    throw new ZeusApiEmailException(response.Message);

                case "ORGANIZATION_WITH_THIS_TITLE_ALREADY_EXIST":
                    throw new ZeusApiTitleException(response.Message);

                case "ORGANIZATION_WITH_THIS_SHORTNAME_ALREADY_EXIST":
                case "MEMBER_WITH_THIS_SHORTNAME_IN_THIS_ORGANIZATION_ALREADY_EXISTS":
                case "DEVICE_OR_MEMBER_WITH_THIS_SHORTNAME_IN_THIS_ORGANIZATION_ALREADY_EXISTS":
                    throw new ZeusApiShortNameException(response.Message);

                case "WRONG_PATH":
                case "FILE_DOES_NOT_EXIST":
                    throw new ZeusApiNotFoundException(response.Message);
                case "ACCOUNT_IS_DISABLED":
                    throw new ZeusApiAccountDisabledException(response.Message);
                case "UNKNOWN_SERVER_ERROR":
                    throw new ZeusApiNetworkException(response.Message);
                case "RATE_LIMIT_REACHED":
                    throw new ZeusApiRateLimitException(response.Message);       
                default:
                    // Unrecognized error ids become network exceptions carrying the raw id.
                    throw new ZeusApiNetworkException(response.ErrorId);
            }
        }

        /// <summary>
        /// Whitespace-only tickets count as not logged in.
        /// </summary>
        internal void EnsureLoggedIn()
        {
            if (string.IsNullOrWhiteSpace(AuthorizationTicket))
                throw new ZeusApiUnauthorizedException();
        }

        /// <summary>
        /// Returns the parent folder including its trailing slash. For example, "/a/b/" gives
        /// "/a/", and a name with no slash is returned unchanged.
        /// </summary>
        public string GetPathname(string cloudFileName)
        {
            string path = cloudFileName;

            // Single slash is always root folder (we have enforced client side that no filespaces
            // called "/" can be created either)
            if (path == "/")
                return path;

            // Remove any trailing slash in search string
            path = path.TrimEnd('/');

            // Now find last slash, now presumed to be a folder seperator
            var index = path.LastIndexOf('/');

            // If LANTALIA gives us a path that is not in the root folder, should handle that too (we 
            // haven't been able to test it YET (but the 'Trash' folder comes as /.trash for example
            if (index >= 0) path = path.Substring(0, index + 1);

            return path;
        }

        /// <summary>
        /// Returns the last segment. For example, "/a/b.txt" gives "b.txt" and "/a/b/" gives "b".
        /// </summary>
        public string GetFilename(string cloudFileName)
        {
            // Ensure any trailing slash is removed
            cloudFileName = cloudFileName.TrimEnd('/');

            string[] split = cloudFileName.Split('/');
            if (split.Count() > 0)
                return split[split.Count() - 1];
            else
                return cloudFileName;
        }

        public string FormatLantaliaTime(DateTime time)
        {
            // As of 20190308, LANTALIA does NOT accept ISO8601 - spec says yyyy-MM-ddTZD ie: 2019-02-06T16:45:34+04:00"
            // and it says because ISO8601 has many optional parts, this make it quite messy.
            // A few alternate time specifications that LANTALIA does not seem to accept are listed here:
            // 2019-03-05-15:30:58.711
            // 2019-03-05T15:30:58.928
            // In fact, working for the TimeZone class - .NET and Windows doesn't give us any hope
            // of acheiving that right now either, both return this:
            // 2019-03-08T16:50:50.5935163+00:00
            // We must use UTC time here:
            return time.ToUniversalTime().ToString("yyyy-MM-dd-HH:mm:ss.fff");   
        }

        /// <summary>
        /// Keeps the ticks and only relabels the value as UTC, which matches login with forcegmt,
        /// where the server returns GMT.
        /// </summary>
        public DateTime ConvertFromLantaliaTime(DateTime lantaliaTime)
        {
            return new DateTime(lantaliaTime.Ticks, DateTimeKind.Utc);
        }

        #region LantaliaPosting

        /// <summary>
        /// Posts form data, retries only on rate limiting, and rethrows every other failure
        /// immediately.
        /// </summary>
        internal async Task<T> LantaliaPostAsync<T>(string api, Dictionary<string, string> parameters) where T : LANTALIA.IApiResponse
        {
            // Calls that may run without a ticket; every other api first requires a login.
            List<string> exceptions = new List<string>()
            {
                "login", "logout", "getfilespace", "noop"
            };


            var ex = exceptions.FirstOrDefault(a => a.Equals(api, StringComparison.OrdinalIgnoreCase)); ;
            if (ex == null)
            {
                EnsureLoggedIn();
            }

            int retries = 0;
            // Up to six attempts, with waits of 10, 20, 30, 40 and 50 seconds, 150 seconds in
            // total.
            while(retries <= 5)
            {
                try
                {
                    if(retries > 0)
                        await Task.Delay(TimeSpan.FromSeconds(retries * 10));

                    using (HttpClient httpClient = GetHttpClient())
                    {
                        if (parameters == null) { parameters = new Dictionary<string, string>(); }

                        var content = NewBodyContent(parameters.ToList());
                        var response = await httpClient.PostAsync(api, content);

                        string responseData = await response.Content.ReadAsStringAsync();
                        var dataObject = JsonConvert.DeserializeObject<T>(responseData);

                        EnsureApiSuccess(response.StatusCode, dataObject, api);

                        return dataObject;
                    }
                }
                catch(ZeusApiUnauthorizedException)
                {
                    // Could just let it bubble up and catch it onwards, suppose this allows us
                    // to print something to a debug log maybe?
                    throw;
                }
                catch(ZeusApiRateLimitException)
                {
                    retries++;
                    // Ensure we wait for the next try
                }
                catch(ZeusApiNetworkException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // Unexpected Exception
                    throw;
                }
            }

            // Reached only when every attempt was rate-limited.
            throw new ZeusApiNetworkException("LantaliaPostAsync -> Retry limit for post was reached");
        }

        /// <summary>
        /// Same flow as LantaliaPostAsync, but with the response type fixed to LoginResponse.
        /// </summary>
        internal async Task<LANTALIA.LoginResponse> LantaliaPostAsyncWithoutTemplateForLoginPosting(string api, Dictionary<string, string> parameters)
        {

            List<string> exceptions = new List<string>()
            {
                "login", "logout", "getfilespace", "noop"
            };


            var ex = exceptions.FirstOrDefault(a => a.Equals(api, StringComparison.OrdinalIgnoreCase));
            if (ex == null)
            {
                EnsureLoggedIn();
            }

            int retries = 0;
            while (retries <= 5)
            {
                try
                {
                    if (retries > 0)
                        await Task.Delay(TimeSpan.FromSeconds(retries * 10));

                    using (HttpClient httpClient = GetHttpClient())
                    {
                        if (parameters == null) { parameters = new Dictionary<string, string>(); }

                        var content = NewBodyContent(parameters.ToList());
                        var response = await httpClient.PostAsync(api, content);

                        string responseData = await response.Content.ReadAsStringAsync();
                        var dataObject = JsonConvert.DeserializeObject<LANTALIA.LoginResponse>(responseData);

                        EnsureApiSuccess(response.StatusCode, dataObject, api);

                        return dataObject;
                    }
                }
                catch (ZeusApiUnauthorizedException)
                {
                    // Could just let it bubble up and catch it onwards, suppose this allows us
                    // to print something to a debug log maybe?
                    throw;
                }
                catch (ZeusApiRateLimitException)
                {
                    retries++;
                    // Ensure we wait for the next try
                }
                catch (ZeusApiNetworkException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // Unexpected Exception
                    throw;
                }
            }

            throw new ZeusApiNetworkException("LantaliaPostAsync -> Retry limit for post was reached");
        }




        /// <summary>
        /// Streams a GET response into targetStream. Query keys and values are URL-encoded, and a
        /// rate-limited retry may write again to a target that already holds partial data.
        /// </summary>
        internal async Task LantaliaGetStreamAsync(string api, Dictionary<string, string> parameters, CancellationToken cancellationToken, Stream targetStream)
        {
            int retries = 0;
            while (retries <= 5)
            {
                try
                {
                    if (retries > 0)
                    {
                        // Delay throws TaskCanceledException on cancellation, which is an
                        // OperationCanceledException and is rethrown below.
                        await Task.Delay(TimeSpan.FromSeconds(retries * 10), cancellationToken);
                        if (cancellationToken.IsCancellationRequested)
                            throw new OperationCanceledException();
                    }

                    string getUrl = api;

                    using (HttpClient httpClient = GetHttpClient())
                    {
                        if (parameters != null && parameters.Count > 0)
                        {
                            getUrl += "?";
                            foreach (var item in parameters)
                            {
                                getUrl += string.Format("{0}={1}&", Uri.EscapeDataString(item.Key), Uri.EscapeDataString(item.Value ?? string.Empty));
                            }
                        }

                        HttpResponseMessage response = await httpClient.GetAsync(getUrl, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

                        // Only a 500 response is parsed as an API error, so rate limiting is
                        // detected only in that case; other failures throw HttpRequestException.
                        if (response.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            string responseData = await response.Content.ReadAsStringAsync();
                            var dataObject = JsonConvert.DeserializeObject<LANTALIA.ApiResponse>(responseData);
                            // This will surely throw an exception
                            EnsureApiSuccess(response.StatusCode, dataObject, api);

                            throw new ZeusApiNetworkException("LantaliaGetStreamAsync -> We should never get here, how did EnsureApiSuccess now throw exception?");
                        }

                        response.EnsureSuccessStatusCode();

                        using (var source = await response.Content.ReadAsStreamAsync())
                            await source.CopyToAsync(targetStream);

                        return;
                    }
                }
                catch(ZeusApiRateLimitException)
                {
                    retries++;
                    // Ensure we wait for the next try
                }
                catch(OperationCanceledException)
                {
                    // Does not need special treatment, but we don't want to catch this in the 
                    // general handler below.
                    throw;
                }
                catch (Exception)
                {
                    // Unexpected Exception
                    throw;
                }
            }
            throw new ZeusApiNetworkException("LantaliaGetStreamAsync -> Retry limit for download was reached");
        }

        #endregion

        #region Authentication

        /// <summary>
        /// Logs in, keeps the ticket, then selects the file space whose short name is "sync", if
        /// one exists.
        /// </summary>
        public async Task<Member> LoginAsync(string username, string password, string organization, ClientType clientType)
        {
            SetClientTypeString(clientType);

            var parameters = new Dictionary<string, string>() 
            {
                { "remember", "true" },
                { "orgname", organization },
                { "username", username },
                { "password", password },
                { "forcegmt", "true" }  // We always post times as GMT, so ensure LANTALIA does not convert
            };

            LANTALIA.LoginResponse response = await LantaliaPostAsync<LANTALIA.LoginResponse>("login", parameters);
            // The ticket must be set before the calls below, because they require a login.
            AuthorizationTicket = response.Ticket;

            var member = await this.GetMemberAsync(null);
            var sync = (await this.GetFilespacesAsync(member.OrganizationId)).FirstOrDefault(f => f.ShortName == "sync");
            if (sync != null) FilespaceId = sync.FilespaceId;
            return member;
        }

        /// <summary>
        /// Restores a saved session; the sync file space is looked up only when no file space id
        /// was supplied.
        /// </summary>
        public async Task<Member> ReLoginAsync(string ticket, string filespaceId, ClientType clientType)
        {
            SetClientTypeString(clientType);
            AuthorizationTicket = ticket;
            FilespaceId = filespaceId;

            var member = await this.GetMemberAsync(null);

            if (string.IsNullOrWhiteSpace(FilespaceId))
            {
                var sync = (await this.GetFilespacesAsync(member.OrganizationId)).FirstOrDefault(f => f.ShortName == "sync");
                if (sync != null) FilespaceId = sync.FilespaceId;
            }
            return member;
        }
        public bool SetAuthentication(string ticket, string filespaceId)
        {
            if (string.IsNullOrWhiteSpace(ticket) || string.IsNullOrWhiteSpace(filespaceId))
            {
                return false;
            }
            AuthorizationTicket = ticket;
            FilespaceId = filespaceId;
            // Unlike the login methods, this always uses the web client type.
            ClientTypeString = "spc-web";
            return true;
        }
        public void ClearAuthentication()
        {
            AuthorizationTicket = null;
            FilespaceId = null;
        }

        /// <summary>
        /// Clears the ticket even when logoff fails; an unauthorized reply is treated as already
        /// logged out.
        /// </summary>
        public async Task LogoutAsync()
        {
            if (AuthorizationTicket == null)
                return;

            string api = "logoff";

            using (HttpClient httpClient = GetHttpClient())
            {
                // Logoff passes the ticket in the query string as well as in the cookie.
                api += "?ticket=" + AuthorizationTicket;

                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(api);

                    string responseData = await response.Content.ReadAsStringAsync();
                    var dataObject = JsonConvert.DeserializeObject<LANTALIA.ApiResponse>(responseData);

                    EnsureApiSuccess(response.StatusCode, dataObject, "logoff");
                }
                catch(ZeusApiUnauthorizedException)
                {
                    // Just means we're ALREADY logged out, so do nothing, all ok
                }
                catch(Exception)
                {
                    throw;
                }
                finally
                {
                    AuthorizationTicket = null;
                }
            }
        }

        #endregion


    }


}
