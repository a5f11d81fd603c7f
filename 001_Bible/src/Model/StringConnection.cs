/*
 * Pairs the database path and SQLite platform that DatabaseRepository's constructor needs.
 */
using SQLite.Net.Interop;

namespace Bible.Model
{
    public class StringConnection
    {
        public string dbPath { get; set; }
        public ISQLitePlatform sqlPlatform { get; set; }
    }
}
