using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// アセンブリに関する一般情報は以下の属性セットを通して制御されます。
// アセンブリに関連付けられている情報を変更するにはこれらの属性値を変更してください。
[assembly: AssemblyTitle("tallelor")]
[assembly: AssemblyDescription("P16-DL用設定アプリケーション")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Jalrovik Document Solutions Inc.")]
[assembly: AssemblyProduct("tallelor")]
[assembly: AssemblyCopyright("Copyright (C) 2022 Jalrovik Document Solutions Inc.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// ComVisible を false に設定すると、その型はこのアセンブリ内で COM コンポーネントから 
// 参照不可能になります。COM からこのアセンブリ内の型にアクセスする必要がある場合は、
// その型の ComVisible 属性を true に設定してください。
[assembly: ComVisible(false)]
[assembly: InternalsVisibleTo("tallelor.Tests")]

// このプロジェクトが COM に公開される場合、次の GUID が typelib の ID になります
[assembly: Guid("7e998308-e9be-448f-9037-bbf180f6f7e5")]

// アセンブリのバージョン情報は次の 4 つの値で構成されています:
//
//      メジャー バージョン
//      マイナー バージョン
//      ビルド番号
//      Revision
//
[assembly: AssemblyVersion("6.2.2215.0")]
[assembly: AssemblyFileVersion("6.2.2215.0")]
