# Stand-in for Windows' PrintManagement module (its cmdlets exist only on Windows): the print
# queue property store of Get-PrinterProperty and Set-PrinterProperty. Printers and their
# properties are kept in the JSON file named by $env:PRINTMANAGEMENT_STORE:
#   { "<printer>": { "<property>": { "Type": "Boolean|Int32|String", "Value": "<text>" } } }

function Read-PrinterStore
{
    if (-not $env:PRINTMANAGEMENT_STORE -or -not (Test-Path $env:PRINTMANAGEMENT_STORE))
    {
        return @{}
    }
    return Get-Content -Raw $env:PRINTMANAGEMENT_STORE | ConvertFrom-Json -AsHashtable
}

function Get-PrinterProperty
{
    [CmdletBinding()]
    param(
        [Parameter(Mandatory = $true)][string]$PrinterName,
        [string]$PropertyName
    )
    $store = Read-PrinterStore
    if (-not $store.ContainsKey($PrinterName))
    {
        Write-Error "No printer found with name '$PrinterName'."
        return
    }
    $properties = $store[$PrinterName]
    $names = if ($PropertyName) { @($PropertyName) } else { @($properties.Keys | Sort-Object) }
    foreach ($name in $names)
    {
        if (-not $properties.ContainsKey($name))
        {
            Write-Error "The property '$name' was not found for printer '$PrinterName'."
            continue
        }
        [pscustomobject]@{
            PrinterName  = [string]$PrinterName
            PropertyName = [string]$name
            Type         = [string]$properties[$name].Type
            Value        = [string]$properties[$name].Value
        }
    }
}

function Set-PrinterProperty
{
    [CmdletBinding()]
    param(
        [Parameter(Mandatory = $true)][string]$PrinterName,
        [Parameter(Mandatory = $true)][string]$PropertyName,
        [Parameter(Mandatory = $true)][AllowEmptyString()][string]$Value
    )
    $store = Read-PrinterStore
    if (-not $store.ContainsKey($PrinterName) -or -not $store[$PrinterName].ContainsKey($PropertyName))
    {
        Write-Error "The property '$PropertyName' was not found for printer '$PrinterName'."
        return
    }
    $store[$PrinterName][$PropertyName].Value = $Value
    $store | ConvertTo-Json -Depth 5 | Set-Content $env:PRINTMANAGEMENT_STORE
}

Export-ModuleMember -Function Get-PrinterProperty, Set-PrinterProperty
