using System.Runtime.CompilerServices;

// 测试项目检查内部的命令构造（SqlServerHelper.CreateCommand）
[assembly: InternalsVisibleTo("Tests")]
