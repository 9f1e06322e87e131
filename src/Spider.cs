using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

internal partial class Module1
{
  private static readonly HttpClient SpiderClient = new() { Timeout = TimeSpan.FromSeconds(30) };
  private static readonly Regex EmailPattern = new(@"[\w.%+-]+@[\w-]+(\.[\w-]+)+");
  private static readonly Regex LinkPattern = new(@"href\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase);

  /// <summary>
  /// The spider's run: breadth-first from the start address at +4 over the http and https pages of
  /// its host, each page once. Every e-mail address not reported before goes out as a line; a page
  /// that fails to load is skipped.
  /// </summary>
  internal static unsafe void SpiderRun(int thread, tagThreadParams* pThreadParams)
  {
    if (!Uri.TryCreate(Marshal.PtrToStringUTF8((nint) Module1.GetString((ATL.CSimpleString*) ((nint) pThreadParams + 4))), UriKind.Absolute, out Uri start))
      return;
    Queue<Uri> pages = new();
    HashSet<string> seen = [];
    HashSet<string> reported = [];
    void Visit(Uri page)
    {
      if (page.Host == start.Host && (page.Scheme == Uri.UriSchemeHttp || page.Scheme == Uri.UriSchemeHttps)
          && seen.Add(page.GetLeftPart(UriPartial.Query)))
        pages.Enqueue(page);
    }
    Visit(start);
    while (pages.TryDequeue(out Uri page))
    {
      string html;
      try
      {
        html = Module1.SpiderClient.GetStringAsync(page).GetAwaiter().GetResult();
      }
      catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
      {
        continue;
      }
      foreach (Match address in Module1.EmailPattern.Matches(html))
      {
        if (!reported.Add(address.Value))
          continue;
        fixed (byte* line = Encoding.UTF8.GetBytes(address.Value + "\0"))
          Module1.SpiderThreadReportLine((CSpiderThread*) thread, pThreadParams, (sbyte*) line);
      }
      foreach (Match link in Module1.LinkPattern.Matches(html))
      {
        if (Uri.TryCreate(page, link.Groups[1].Value, out Uri linked))
          Visit(linked);
      }
    }
  }
}
