/*
 * Groups one verse in each of eight translations, with one Verse property per translation; the
 * empty constructor leaves all eight null until they are set.
 */
using Newtonsoft.Json;
using Plugin.Share;
using Plugin.Share.Abstractions;
using SQLite.Net;

namespace Bible.Model
{
    public class Verses
    {

        public Verse Amp { get; set; }
        public Verse Kjv { get; set; }
        public Verse Bbe { get; set; }
        public Verse Nkjv { get; set; }
        public Verse Nasb { get; set; }
        public Verse Esv { get; set; }
        public Verse Niv { get; set; }
        public Verse Akjv { get; set; }

        public Verses()
        {
        }
    }
}
