# Serves the help pages on http://localhost:<Port>/: a path under help/ answers that file of this
# folder with its content type, anything else 404. Runs until the process ends.
param([int]$Port = 8080)

$root = Split-Path -Parent $PSScriptRoot
$types = @{ '.html' = 'text/html; charset=utf-8'; '.htm' = 'text/html; charset=utf-8'; '.css' = 'text/css'; '.js' = 'text/javascript'; '.png' = 'image/png'; '.jpg' = 'image/jpeg'; '.gif' = 'image/gif'; '.svg' = 'image/svg+xml'; '.pdf' = 'application/pdf' }
$listener = [System.Net.HttpListener]::new()
$listener.Prefixes.Add("http://localhost:$Port/")
$listener.Start()
while ($listener.IsListening) {
    $context = $listener.GetContext()
    $response = $context.Response
    $path = [System.IO.Path]::GetFullPath([System.IO.Path]::Combine($root, [Uri]::UnescapeDataString($context.Request.Url.AbsolutePath.TrimStart('/'))))
    if ($path.StartsWith($PSScriptRoot + [System.IO.Path]::DirectorySeparatorChar) -and [System.IO.File]::Exists($path)) {
        $bytes = [System.IO.File]::ReadAllBytes($path)
        $type = $types[[System.IO.Path]::GetExtension($path).ToLowerInvariant()]
        $response.ContentType = if ($type) { $type } else { 'application/octet-stream' }
        $response.OutputStream.Write($bytes, 0, $bytes.Length)
    }
    else {
        $response.StatusCode = 404
    }
    $response.Close()
}
