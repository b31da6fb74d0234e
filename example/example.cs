/*
 * Points the database helper at the SQLite file in args[0], builds or extends the search index in
 * folder args[1], then searches that index for args[2] and prints the first ten topics.
 */
#:project ../src/Pelderia.Search.csproj
#:package Microsoft.Data.Sqlite@10.0.15
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using Pelderia.DBUtility;
using Pelderia.Search;

DbHelperSQL.Factory = SqliteFactory.Instance;
DbHelperSQL.connectionString = "Data Source=" + args[0];
Console.WriteLine("indexed: " + new Indexer(args[1], Directory.Exists(args[1])).CreateForumIndex());

int count;
// args[3..] holds the forum ids to filter on; when it is empty, nothing is filtered. count gets
// the number of matches in every page, not just these ten rows.
DataTable dt = new Searcher(args[1]).Query(args[2], new string[] { "PostTitle", "PostContent", "ReplyContent" }, args[3..], 0, 10, out count);
Console.WriteLine(count + " found");
foreach (DataRow dr in dt.Rows)
{
    Console.WriteLine(dr["mainPostId"] + " " + dr["mainAuthor"] + " " + dr["PostTitle"]);
}
