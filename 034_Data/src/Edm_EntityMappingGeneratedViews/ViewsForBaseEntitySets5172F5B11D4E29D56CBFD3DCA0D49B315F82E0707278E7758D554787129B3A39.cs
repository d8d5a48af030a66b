/*
 * Supplies the library's view container with ready-made mapping views between a conceptual
 * container and a store container. The constructor sets the two container names, two hash strings
 * and the view count on the base class. The base class then requests views by index through
 * GetViewAt. GetViewAt tests the index against each value in turn and hands it to the matching
 * GetViewN method. Each view method returns a pair: a store-qualified entity set name and the
 * Entity SQL text that rebuilds that store row type from the matching conceptual set. The
 * constructor writes only base properties, and GetView0 through GetView8 read nothing but
 * literals, so those views can be fetched in any order.
 */
using System;
namespace Edm_EntityMappingGeneratedViews
{
    using System;
    
    /// <summary>
    /// Represents a mapping from conceptual to storage model for the 'YasenOldEntities' container.
    /// </summary>
    public sealed partial class ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39 : System.Data.Mapping.EntityViewContainer
    {
        
        /// <summary>
        /// Constructs a new instance of <see cref="ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39" /> class.
        /// </summary>
        public ViewsForBaseEntitySets5172F5B11D4E29D56CBFD3DCA0D49B315F82E0707278E7758D554787129B3A39()
        {
            // Conceptual container the views are written against. Each view query below reads from
            // a set qualified by this name; for example GetView0 selects FROM
            // YasenOldEntities.C_Abonent. Renaming the container therefore means changing this
            // string and the FROM clause of each query, and then recomputing both hashes below,
            // because the query text itself changes.
            this.EdmEntityContainerName = "YasenOldEntities";
            // Store container name. Each key returned by the view methods is this name, a dot and
            // a store entity set name; GetView0 returns "YasenModelOldStoreContainer._Abonent".
            // The library looks views up by that key, so a key whose prefix no longer matches this
            // property leaves its view unmatched against the store set it describes.
            this.StoreEntityContainerName = "YasenModelOldStoreContainer";
            // The library compares this hash with one it computes over the mapping and metadata it
            // actually loads. If the two differ, it raises an error instead of running these views
            // against a model they no longer describe. The value is only meaningful as a whole and
            // is not edited by hand. A change to the mapping needs the views, this hash and the
            // view hash to be produced again together.
            this.HashOverMappingClosure = "7f105219e418f178856224450ea7ca29b46b1b5a4a73ea744e04bf413735bdf4";
            // Hash over the content of all extent views returned through GetViewAt. The library
            // recomputes it from the returned pairs and compares. Because the comparison covers
            // the exact text, even a change of whitespace or line breaks inside a query string
            // makes this value stale. The leading "\r\n" and indentation in each query are
            // therefore part of what is hashed.
            this.HashOverAllExtentViews = "26e926a248664403c7e7f1901f97bf475079a013ad5cdab79b36041bb1a86441";
            // Tells the base class how many views to request; it asks GetViewAt for indices 0
            // through ViewCount - 1, that is 0 through 355 here. That is exactly the range
            // GetViewAt answers before falling through to its throw. Raising this count without
            // adding a branch makes the new highest index throw. Lowering it leaves the highest
            // views never requested.
            this.ViewCount = 356;
        }
        
        /// <summary>
        /// Returns the extent view at the given index.
        /// </summary>
        protected override System.Collections.Generic.KeyValuePair<string, string> GetViewAt(int index)
        {
            // Dispatch is a flat chain of equality tests starting at 0, so index k is found after
            // k + 1 comparisons. For example, index 2 fails the tests for 0 and 1 and then returns
            // GetView2's pair for _AbonentGroup. Every branch returns immediately, so exactly one
            // GetViewN runs for an index in range. The index is used only for the comparisons, and
            // no range check happens before the chain.
            if ((index == 0))
            {
                return this.GetView0();
            }
            // Each test is an equality on a distinct constant, so the order of the branches never
            // changes which method answers an index. Order affects only how many comparisons run
            // before the match. A new view therefore needs a branch that returns its method for
            // the next free index, plus a matching increase of ViewCount.
            if ((index == 1))
            {
                return this.GetView1();
            }
            if ((index == 2))
            {
                return this.GetView2();
            }
            if ((index == 3))
            {
                return this.GetView3();
            }
            if ((index == 4))
            {
                return this.GetView4();
            }
            if ((index == 5))
            {
                return this.GetView5();
            }
            if ((index == 6))
            {
                return this.GetView6();
            }
            if ((index == 7))
            {
                return this.GetView7();
            }
            if ((index == 8))
            {
                return this.GetView8();
            }
            if ((index == 9))
            {
                return this.GetView9();
            }
            if ((index == 10))
            {
                return this.GetView10();
            }
            if ((index == 11))
            {
                return this.GetView11();
            }
            if ((index == 12))
            {
                return this.GetView12();
            }
            if ((index == 13))
            {
                return this.GetView13();
            }
            if ((index == 14))
            {
                return this.GetView14();
            }
            if ((index == 15))
            {
                return this.GetView15();
            }
            if ((index == 16))
            {
                return this.GetView16();
            }
            if ((index == 17))
            {
                return this.GetView17();
            }
            if ((index == 18))
            {
                return this.GetView18();
            }
            if ((index == 19))
            {
                return this.GetView19();
            }
            if ((index == 20))
            {
                return this.GetView20();
            }
            if ((index == 21))
            {
                return this.GetView21();
            }
            if ((index == 22))
            {
                return this.GetView22();
            }
            if ((index == 23))
            {
                return this.GetView23();
            }
            if ((index == 24))
            {
                return this.GetView24();
            }
            if ((index == 25))
            {
                return this.GetView25();
            }
            if ((index == 26))
            {
                return this.GetView26();
            }
            if ((index == 27))
            {
                return this.GetView27();
            }
            if ((index == 28))
            {
                return this.GetView28();
            }
            if ((index == 29))
            {
                return this.GetView29();
            }
            if ((index == 30))
            {
                return this.GetView30();
            }
            if ((index == 31))
            {
                return this.GetView31();
            }
            if ((index == 32))
            {
                return this.GetView32();
            }
            if ((index == 33))
            {
                return this.GetView33();
            }
            if ((index == 34))
            {
                return this.GetView34();
            }
            if ((index == 35))
            {
                return this.GetView35();
            }
            if ((index == 36))
            {
                return this.GetView36();
            }
            if ((index == 37))
            {
                return this.GetView37();
            }
            if ((index == 38))
            {
                return this.GetView38();
            }
            if ((index == 39))
            {
                return this.GetView39();
            }
            if ((index == 40))
            {
                return this.GetView40();
            }
            if ((index == 41))
            {
                return this.GetView41();
            }
            if ((index == 42))
            {
                return this.GetView42();
            }
            if ((index == 43))
            {
                return this.GetView43();
            }
            if ((index == 44))
            {
                return this.GetView44();
            }
            if ((index == 45))
            {
                return this.GetView45();
            }
            if ((index == 46))
            {
                return this.GetView46();
            }
            if ((index == 47))
            {
                return this.GetView47();
            }
            if ((index == 48))
            {
                return this.GetView48();
            }
            if ((index == 49))
            {
                return this.GetView49();
            }
            if ((index == 50))
            {
                return this.GetView50();
            }
            if ((index == 51))
            {
                return this.GetView51();
            }
            if ((index == 52))
            {
                return this.GetView52();
            }
            if ((index == 53))
            {
                return this.GetView53();
            }
            if ((index == 54))
            {
                return this.GetView54();
            }
            if ((index == 55))
            {
                return this.GetView55();
            }
            if ((index == 56))
            {
                return this.GetView56();
            }
            if ((index == 57))
            {
                return this.GetView57();
            }
            if ((index == 58))
            {
                return this.GetView58();
            }
            if ((index == 59))
            {
                return this.GetView59();
            }
            if ((index == 60))
            {
                return this.GetView60();
            }
            if ((index == 61))
            {
                return this.GetView61();
            }
            if ((index == 62))
            {
                return this.GetView62();
            }
            if ((index == 63))
            {
                return this.GetView63();
            }
            if ((index == 64))
            {
                return this.GetView64();
            }
            if ((index == 65))
            {
                return this.GetView65();
            }
            if ((index == 66))
            {
                return this.GetView66();
            }
            if ((index == 67))
            {
                return this.GetView67();
            }
            if ((index == 68))
            {
                return this.GetView68();
            }
            if ((index == 69))
            {
                return this.GetView69();
            }
            if ((index == 70))
            {
                return this.GetView70();
            }
            if ((index == 71))
            {
                return this.GetView71();
            }
            if ((index == 72))
            {
                return this.GetView72();
            }
            if ((index == 73))
            {
                return this.GetView73();
            }
            if ((index == 74))
            {
                return this.GetView74();
            }
            if ((index == 75))
            {
                return this.GetView75();
            }
            if ((index == 76))
            {
                return this.GetView76();
            }
            if ((index == 77))
            {
                return this.GetView77();
            }
            if ((index == 78))
            {
                return this.GetView78();
            }
            if ((index == 79))
            {
                return this.GetView79();
            }
            if ((index == 80))
            {
                return this.GetView80();
            }
            if ((index == 81))
            {
                return this.GetView81();
            }
            if ((index == 82))
            {
                return this.GetView82();
            }
            if ((index == 83))
            {
                return this.GetView83();
            }
            if ((index == 84))
            {
                return this.GetView84();
            }
            if ((index == 85))
            {
                return this.GetView85();
            }
            if ((index == 86))
            {
                return this.GetView86();
            }
            if ((index == 87))
            {
                return this.GetView87();
            }
            if ((index == 88))
            {
                return this.GetView88();
            }
            if ((index == 89))
            {
                return this.GetView89();
            }
            if ((index == 90))
            {
                return this.GetView90();
            }
            if ((index == 91))
            {
                return this.GetView91();
            }
            if ((index == 92))
            {
                return this.GetView92();
            }
            if ((index == 93))
            {
                return this.GetView93();
            }
            if ((index == 94))
            {
                return this.GetView94();
            }
            if ((index == 95))
            {
                return this.GetView95();
            }
            if ((index == 96))
            {
                return this.GetView96();
            }
            if ((index == 97))
            {
                return this.GetView97();
            }
            if ((index == 98))
            {
                return this.GetView98();
            }
            if ((index == 99))
            {
                return this.GetView99();
            }
            if ((index == 100))
            {
                return this.GetView100();
            }
            if ((index == 101))
            {
                return this.GetView101();
            }
            if ((index == 102))
            {
                return this.GetView102();
            }
            if ((index == 103))
            {
                return this.GetView103();
            }
            if ((index == 104))
            {
                return this.GetView104();
            }
            if ((index == 105))
            {
                return this.GetView105();
            }
            if ((index == 106))
            {
                return this.GetView106();
            }
            if ((index == 107))
            {
                return this.GetView107();
            }
            if ((index == 108))
            {
                return this.GetView108();
            }
            if ((index == 109))
            {
                return this.GetView109();
            }
            if ((index == 110))
            {
                return this.GetView110();
            }
            if ((index == 111))
            {
                return this.GetView111();
            }
            if ((index == 112))
            {
                return this.GetView112();
            }
            if ((index == 113))
            {
                return this.GetView113();
            }
            if ((index == 114))
            {
                return this.GetView114();
            }
            if ((index == 115))
            {
                return this.GetView115();
            }
            if ((index == 116))
            {
                return this.GetView116();
            }
            if ((index == 117))
            {
                return this.GetView117();
            }
            if ((index == 118))
            {
                return this.GetView118();
            }
            if ((index == 119))
            {
                return this.GetView119();
            }
            if ((index == 120))
            {
                return this.GetView120();
            }
            if ((index == 121))
            {
                return this.GetView121();
            }
            if ((index == 122))
            {
                return this.GetView122();
            }
            if ((index == 123))
            {
                return this.GetView123();
            }
            if ((index == 124))
            {
                return this.GetView124();
            }
            if ((index == 125))
            {
                return this.GetView125();
            }
            if ((index == 126))
            {
                return this.GetView126();
            }
            if ((index == 127))
            {
                return this.GetView127();
            }
            if ((index == 128))
            {
                return this.GetView128();
            }
            if ((index == 129))
            {
                return this.GetView129();
            }
            if ((index == 130))
            {
                return this.GetView130();
            }
            if ((index == 131))
            {
                return this.GetView131();
            }
            if ((index == 132))
            {
                return this.GetView132();
            }
            if ((index == 133))
            {
                return this.GetView133();
            }
            if ((index == 134))
            {
                return this.GetView134();
            }
            if ((index == 135))
            {
                return this.GetView135();
            }
            if ((index == 136))
            {
                return this.GetView136();
            }
            if ((index == 137))
            {
                return this.GetView137();
            }
            if ((index == 138))
            {
                return this.GetView138();
            }
            if ((index == 139))
            {
                return this.GetView139();
            }
            if ((index == 140))
            {
                return this.GetView140();
            }
            if ((index == 141))
            {
                return this.GetView141();
            }
            if ((index == 142))
            {
                return this.GetView142();
            }
            if ((index == 143))
            {
                return this.GetView143();
            }
            if ((index == 144))
            {
                return this.GetView144();
            }
            if ((index == 145))
            {
                return this.GetView145();
            }
            if ((index == 146))
            {
                return this.GetView146();
            }
            if ((index == 147))
            {
                return this.GetView147();
            }
            if ((index == 148))
            {
                return this.GetView148();
            }
            if ((index == 149))
            {
                return this.GetView149();
            }
            if ((index == 150))
            {
                return this.GetView150();
            }
            if ((index == 151))
            {
                return this.GetView151();
            }
            if ((index == 152))
            {
                return this.GetView152();
            }
            if ((index == 153))
            {
                return this.GetView153();
            }
            if ((index == 154))
            {
                return this.GetView154();
            }
            if ((index == 155))
            {
                return this.GetView155();
            }
            if ((index == 156))
            {
                return this.GetView156();
            }
            if ((index == 157))
            {
                return this.GetView157();
            }
            if ((index == 158))
            {
                return this.GetView158();
            }
            if ((index == 159))
            {
                return this.GetView159();
            }
            if ((index == 160))
            {
                return this.GetView160();
            }
            if ((index == 161))
            {
                return this.GetView161();
            }
            if ((index == 162))
            {
                return this.GetView162();
            }
            if ((index == 163))
            {
                return this.GetView163();
            }
            if ((index == 164))
            {
                return this.GetView164();
            }
            if ((index == 165))
            {
                return this.GetView165();
            }
            if ((index == 166))
            {
                return this.GetView166();
            }
            if ((index == 167))
            {
                return this.GetView167();
            }
            if ((index == 168))
            {
                return this.GetView168();
            }
            if ((index == 169))
            {
                return this.GetView169();
            }
            if ((index == 170))
            {
                return this.GetView170();
            }
            if ((index == 171))
            {
                return this.GetView171();
            }
            if ((index == 172))
            {
                return this.GetView172();
            }
            if ((index == 173))
            {
                return this.GetView173();
            }
            if ((index == 174))
            {
                return this.GetView174();
            }
            if ((index == 175))
            {
                return this.GetView175();
            }
            if ((index == 176))
            {
                return this.GetView176();
            }
            if ((index == 177))
            {
                return this.GetView177();
            }
            if ((index == 178))
            {
                return this.GetView178();
            }
            if ((index == 179))
            {
                return this.GetView179();
            }
            if ((index == 180))
            {
                return this.GetView180();
            }
            if ((index == 181))
            {
                return this.GetView181();
            }
            if ((index == 182))
            {
                return this.GetView182();
            }
            if ((index == 183))
            {
                return this.GetView183();
            }
            if ((index == 184))
            {
                return this.GetView184();
            }
            if ((index == 185))
            {
                return this.GetView185();
            }
            if ((index == 186))
            {
                return this.GetView186();
            }
            if ((index == 187))
            {
                return this.GetView187();
            }
            if ((index == 188))
            {
                return this.GetView188();
            }
            if ((index == 189))
            {
                return this.GetView189();
            }
            if ((index == 190))
            {
                return this.GetView190();
            }
            if ((index == 191))
            {
                return this.GetView191();
            }
            if ((index == 192))
            {
                return this.GetView192();
            }
            if ((index == 193))
            {
                return this.GetView193();
            }
            if ((index == 194))
            {
                return this.GetView194();
            }
            if ((index == 195))
            {
                return this.GetView195();
            }
            if ((index == 196))
            {
                return this.GetView196();
            }
            if ((index == 197))
            {
                return this.GetView197();
            }
            if ((index == 198))
            {
                return this.GetView198();
            }
            if ((index == 199))
            {
                return this.GetView199();
            }
            if ((index == 200))
            {
                return this.GetView200();
            }
            if ((index == 201))
            {
                return this.GetView201();
            }
            if ((index == 202))
            {
                return this.GetView202();
            }
            if ((index == 203))
            {
                return this.GetView203();
            }
            if ((index == 204))
            {
                return this.GetView204();
            }
            if ((index == 205))
            {
                return this.GetView205();
            }
            if ((index == 206))
            {
                return this.GetView206();
            }
            if ((index == 207))
            {
                return this.GetView207();
            }
            if ((index == 208))
            {
                return this.GetView208();
            }
            if ((index == 209))
            {
                return this.GetView209();
            }
            if ((index == 210))
            {
                return this.GetView210();
            }
            if ((index == 211))
            {
                return this.GetView211();
            }
            if ((index == 212))
            {
                return this.GetView212();
            }
            if ((index == 213))
            {
                return this.GetView213();
            }
            if ((index == 214))
            {
                return this.GetView214();
            }
            if ((index == 215))
            {
                return this.GetView215();
            }
            if ((index == 216))
            {
                return this.GetView216();
            }
            if ((index == 217))
            {
                return this.GetView217();
            }
            if ((index == 218))
            {
                return this.GetView218();
            }
            if ((index == 219))
            {
                return this.GetView219();
            }
            if ((index == 220))
            {
                return this.GetView220();
            }
            if ((index == 221))
            {
                return this.GetView221();
            }
            if ((index == 222))
            {
                return this.GetView222();
            }
            if ((index == 223))
            {
                return this.GetView223();
            }
            if ((index == 224))
            {
                return this.GetView224();
            }
            if ((index == 225))
            {
                return this.GetView225();
            }
            if ((index == 226))
            {
                return this.GetView226();
            }
            if ((index == 227))
            {
                return this.GetView227();
            }
            if ((index == 228))
            {
                return this.GetView228();
            }
            if ((index == 229))
            {
                return this.GetView229();
            }
            if ((index == 230))
            {
                return this.GetView230();
            }
            if ((index == 231))
            {
                return this.GetView231();
            }
            if ((index == 232))
            {
                return this.GetView232();
            }
            if ((index == 233))
            {
                return this.GetView233();
            }
            if ((index == 234))
            {
                return this.GetView234();
            }
            if ((index == 235))
            {
                return this.GetView235();
            }
            if ((index == 236))
            {
                return this.GetView236();
            }
            if ((index == 237))
            {
                return this.GetView237();
            }
            if ((index == 238))
            {
                return this.GetView238();
            }
            if ((index == 239))
            {
                return this.GetView239();
            }
            if ((index == 240))
            {
                return this.GetView240();
            }
            if ((index == 241))
            {
                return this.GetView241();
            }
            if ((index == 242))
            {
                return this.GetView242();
            }
            if ((index == 243))
            {
                return this.GetView243();
            }
            if ((index == 244))
            {
                return this.GetView244();
            }
            if ((index == 245))
            {
                return this.GetView245();
            }
            if ((index == 246))
            {
                return this.GetView246();
            }
            if ((index == 247))
            {
                return this.GetView247();
            }
            if ((index == 248))
            {
                return this.GetView248();
            }
            if ((index == 249))
            {
                return this.GetView249();
            }
            if ((index == 250))
            {
                return this.GetView250();
            }
            if ((index == 251))
            {
                return this.GetView251();
            }
            if ((index == 252))
            {
                return this.GetView252();
            }
            if ((index == 253))
            {
                return this.GetView253();
            }
            if ((index == 254))
            {
                return this.GetView254();
            }
            if ((index == 255))
            {
                return this.GetView255();
            }
            if ((index == 256))
            {
                return this.GetView256();
            }
            if ((index == 257))
            {
                return this.GetView257();
            }
            if ((index == 258))
            {
                return this.GetView258();
            }
            if ((index == 259))
            {
                return this.GetView259();
            }
            if ((index == 260))
            {
                return this.GetView260();
            }
            if ((index == 261))
            {
                return this.GetView261();
            }
            if ((index == 262))
            {
                return this.GetView262();
            }
            if ((index == 263))
            {
                return this.GetView263();
            }
            if ((index == 264))
            {
                return this.GetView264();
            }
            if ((index == 265))
            {
                return this.GetView265();
            }
            if ((index == 266))
            {
                return this.GetView266();
            }
            if ((index == 267))
            {
                return this.GetView267();
            }
            if ((index == 268))
            {
                return this.GetView268();
            }
            if ((index == 269))
            {
                return this.GetView269();
            }
            if ((index == 270))
            {
                return this.GetView270();
            }
            if ((index == 271))
            {
                return this.GetView271();
            }
            if ((index == 272))
            {
                return this.GetView272();
            }
            if ((index == 273))
            {
                return this.GetView273();
            }
            if ((index == 274))
            {
                return this.GetView274();
            }
            if ((index == 275))
            {
                return this.GetView275();
            }
            if ((index == 276))
            {
                return this.GetView276();
            }
            if ((index == 277))
            {
                return this.GetView277();
            }
            if ((index == 278))
            {
                return this.GetView278();
            }
            if ((index == 279))
            {
                return this.GetView279();
            }
            if ((index == 280))
            {
                return this.GetView280();
            }
            if ((index == 281))
            {
                return this.GetView281();
            }
            if ((index == 282))
            {
                return this.GetView282();
            }
            if ((index == 283))
            {
                return this.GetView283();
            }
            if ((index == 284))
            {
                return this.GetView284();
            }
            if ((index == 285))
            {
                return this.GetView285();
            }
            if ((index == 286))
            {
                return this.GetView286();
            }
            if ((index == 287))
            {
                return this.GetView287();
            }
            if ((index == 288))
            {
                return this.GetView288();
            }
            if ((index == 289))
            {
                return this.GetView289();
            }
            if ((index == 290))
            {
                return this.GetView290();
            }
            if ((index == 291))
            {
                return this.GetView291();
            }
            if ((index == 292))
            {
                return this.GetView292();
            }
            if ((index == 293))
            {
                return this.GetView293();
            }
            if ((index == 294))
            {
                return this.GetView294();
            }
            if ((index == 295))
            {
                return this.GetView295();
            }
            if ((index == 296))
            {
                return this.GetView296();
            }
            if ((index == 297))
            {
                return this.GetView297();
            }
            if ((index == 298))
            {
                return this.GetView298();
            }
            if ((index == 299))
            {
                return this.GetView299();
            }
            if ((index == 300))
            {
                return this.GetView300();
            }
            if ((index == 301))
            {
                return this.GetView301();
            }
            if ((index == 302))
            {
                return this.GetView302();
            }
            if ((index == 303))
            {
                return this.GetView303();
            }
            if ((index == 304))
            {
                return this.GetView304();
            }
            if ((index == 305))
            {
                return this.GetView305();
            }
            if ((index == 306))
            {
                return this.GetView306();
            }
            if ((index == 307))
            {
                return this.GetView307();
            }
            if ((index == 308))
            {
                return this.GetView308();
            }
            if ((index == 309))
            {
                return this.GetView309();
            }
            if ((index == 310))
            {
                return this.GetView310();
            }
            if ((index == 311))
            {
                return this.GetView311();
            }
            if ((index == 312))
            {
                return this.GetView312();
            }
            if ((index == 313))
            {
                return this.GetView313();
            }
            if ((index == 314))
            {
                return this.GetView314();
            }
            if ((index == 315))
            {
                return this.GetView315();
            }
            if ((index == 316))
            {
                return this.GetView316();
            }
            if ((index == 317))
            {
                return this.GetView317();
            }
            if ((index == 318))
            {
                return this.GetView318();
            }
            if ((index == 319))
            {
                return this.GetView319();
            }
            if ((index == 320))
            {
                return this.GetView320();
            }
            if ((index == 321))
            {
                return this.GetView321();
            }
            if ((index == 322))
            {
                return this.GetView322();
            }
            if ((index == 323))
            {
                return this.GetView323();
            }
            if ((index == 324))
            {
                return this.GetView324();
            }
            if ((index == 325))
            {
                return this.GetView325();
            }
            if ((index == 326))
            {
                return this.GetView326();
            }
            if ((index == 327))
            {
                return this.GetView327();
            }
            if ((index == 328))
            {
                return this.GetView328();
            }
            if ((index == 329))
            {
                return this.GetView329();
            }
            if ((index == 330))
            {
                return this.GetView330();
            }
            if ((index == 331))
            {
                return this.GetView331();
            }
            if ((index == 332))
            {
                return this.GetView332();
            }
            if ((index == 333))
            {
                return this.GetView333();
            }
            if ((index == 334))
            {
                return this.GetView334();
            }
            if ((index == 335))
            {
                return this.GetView335();
            }
            if ((index == 336))
            {
                return this.GetView336();
            }
            if ((index == 337))
            {
                return this.GetView337();
            }
            if ((index == 338))
            {
                return this.GetView338();
            }
            if ((index == 339))
            {
                return this.GetView339();
            }
            if ((index == 340))
            {
                return this.GetView340();
            }
            if ((index == 341))
            {
                return this.GetView341();
            }
            if ((index == 342))
            {
                return this.GetView342();
            }
            if ((index == 343))
            {
                return this.GetView343();
            }
            if ((index == 344))
            {
                return this.GetView344();
            }
            if ((index == 345))
            {
                return this.GetView345();
            }
            if ((index == 346))
            {
                return this.GetView346();
            }
            if ((index == 347))
            {
                return this.GetView347();
            }
            if ((index == 348))
            {
                return this.GetView348();
            }
            if ((index == 349))
            {
                return this.GetView349();
            }
            if ((index == 350))
            {
                return this.GetView350();
            }
            if ((index == 351))
            {
                return this.GetView351();
            }
            if ((index == 352))
            {
                return this.GetView352();
            }
            if ((index == 353))
            {
                return this.GetView353();
            }
            if ((index == 354))
            {
                return this.GetView354();
            }
            // Last accepted index, 355, which is ViewCount - 1 as set in the constructor. The two
            // numbers have to move together. If the chain ends earlier than the count implies, the
            // base class's request for the missing index reaches the throw below instead of a
            // view.
            if ((index == 355))
            {
                return this.GetView355();
            }
            // Reached by any index with no matching branch, including every negative value and
            // every value above 355. The exception carries no message or index. A caller that
            // catches it learns only that the lookup failed, not which index it asked for.
            throw new System.IndexOutOfRangeException();
        }
        /// <summary>
        /// View for the store set _Abonent. The Entity SQL query selects every row of the
        /// conceptual set C_Abonent under alias T and copies 24 properties under dotted aliases
        /// such as [_Abonent.id]. It then passes them, in constructor order, to the store type
        /// YasenModelOld.Store._Abonent. Unlike the other view methods, the text is assembled with
        /// a StringBuilder from many short literal pieces before being placed in the returned pair.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView0()
        {
            // The capacity of 2176 characters presizes the buffer for the appended pieces. If the
            // text ever outgrew it, the builder would grow on its own, so the number affects
            // allocation only, never the resulting string. The builder is created fresh on each
            // call and kept nowhere, so every call builds and allocates the whole text again.
            System.Text.StringBuilder cachedStringBuilder = new System.Text.StringBuilder(2176);
            // The pieces are cut at fixed widths without regard to words: "_Abone" here and "nt"
            // on the next line join into _Abonent only because the Append calls stay adjacent and
            // in order. Inserting, dropping or reordering an Append corrupts identifiers. It also
            // changes the text covered by the view hash set in the constructor.
            cachedStringBuilder.Append("\r\n    SELECT VALUE -- Constructing _Abonent\r\n        [YasenModelOld.Store._Abone");
            cachedStringBuilder.Append("nt](T1.[_Abonent.id], T1.[_Abonent.cVip], T1.[_Abonent.cNick], T1.[_Abonent.nGro");
            cachedStringBuilder.Append("upID], T1.[_Abonent.cName], T1.[_Abonent.idParent], T1.[_Abonent.nMainChannel], ");
            cachedStringBuilder.Append("T1.[_Abonent.nSecondChannel], T1.[_Abonent.nBlockSize], T1.[_Abonent.nRepeatCoun");
            cachedStringBuilder.Append("t], T1.[_Abonent.nFrequencyGPS], T1.[_Abonent.nBlockGPSSize], T1.[_Abonent.cRetr");
            cachedStringBuilder.Append("ans], T1.[_Abonent.nFrequencyContour], T1.[_Abonent.nBlockGPSSizeContour], T1.[_");
            cachedStringBuilder.Append("Abonent.lAbonentTracking], T1.[_Abonent.lGpsOptionsSent], T1.[_Abonent.nLastRout");
            cachedStringBuilder.Append("eNum], T1.[_Abonent.nTimeToAutoGPS], T1.[_Abonent.nTimeToStopGPS], T1.[_Abonent.");
            cachedStringBuilder.Append("nTimeAutoRequest], T1.[_Abonent.nAboType], T1.[_Abonent.cAbonInfo], T1.[_Abonent");
            // The inner subquery starts here. It reads each conceptual row as T and renames each
            // property to the bracketed alias that the outer constructor call uses, for example
            // T.id becomes [_Abonent.id]. The outer SELECT sees only these aliases, so dropping a
            // line here leaves a T1 reference above with nothing to bind to.
            cachedStringBuilder.Append(".cInsideCode])\r\n    FROM (\r\n        SELECT \r\n            T.id AS [_Abonent.id], ");
            cachedStringBuilder.Append("\r\n            T.cVip AS [_Abonent.cVip], \r\n            T.cNick AS [_Abonent.cNic");
            cachedStringBuilder.Append("k], \r\n            T.nGroupID AS [_Abonent.nGroupID], \r\n            T.cName AS [_");
            cachedStringBuilder.Append("Abonent.cName], \r\n            T.idParent AS [_Abonent.idParent], \r\n            T");
            cachedStringBuilder.Append(".nMainChannel AS [_Abonent.nMainChannel], \r\n            T.nSecondChannel AS [_Ab");
            cachedStringBuilder.Append("onent.nSecondChannel], \r\n            T.nBlockSize AS [_Abonent.nBlockSize], \r\n  ");
            cachedStringBuilder.Append("          T.nRepeatCount AS [_Abonent.nRepeatCount], \r\n            T.nFrequencyG");
            cachedStringBuilder.Append("PS AS [_Abonent.nFrequencyGPS], \r\n            T.nBlockGPSSize AS [_Abonent.nBloc");
            cachedStringBuilder.Append("kGPSSize], \r\n            T.cRetrans AS [_Abonent.cRetrans], \r\n            T.nFre");
            cachedStringBuilder.Append("quencyContour AS [_Abonent.nFrequencyContour], \r\n            T.nBlockGPSSizeCont");
            cachedStringBuilder.Append("our AS [_Abonent.nBlockGPSSizeContour], \r\n            T.lAbonentTracking AS [_Ab");
            cachedStringBuilder.Append("onent.lAbonentTracking], \r\n            T.lGpsOptionsSent AS [_Abonent.lGpsOption");
            cachedStringBuilder.Append("sSent], \r\n            T.nLastRouteNum AS [_Abonent.nLastRouteNum], \r\n           ");
            cachedStringBuilder.Append(" T.nTimeToAutoGPS AS [_Abonent.nTimeToAutoGPS], \r\n            T.nTimeToStopGPS A");
            cachedStringBuilder.Append("S [_Abonent.nTimeToStopGPS], \r\n            T.nTimeAutoRequest AS [_Abonent.nTime");
            cachedStringBuilder.Append("AutoRequest], \r\n            T.nAboType AS [_Abonent.nAboType], \r\n            T.c");
            cachedStringBuilder.Append("AbonInfo AS [_Abonent.cAbonInfo], \r\n            T.cInsideCode AS [_Abonent.cInsi");
            // Next to the copied properties, the subquery adds the constant True named _from0; the
            // constructor arguments above do not include it. The FROM clause names the conceptual
            // container from EdmEntityContainerName and the set C_Abonent. There is no WHERE or
            // join, so each conceptual row yields exactly one store-type value.
            cachedStringBuilder.Append("deCode], \r\n            True AS _from0\r\n        FROM YasenOldEntities.C_Abonent A");
            cachedStringBuilder.Append("S T\r\n    ) AS T1");
            // Pairs the store-qualified set name with the finished text. The key must name the
            // same set whose type the query constructs, here _Abonent for
            // YasenModelOld.Store._Abonent. A key pointing at another set would attach this row
            // shape to a set with a different type.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._Abonent", cachedStringBuilder.ToString());
        }
        /// <summary>
        /// View for the store set _AbonentChannel. It copies three properties of C_AbonentChannel,
        /// idAbonent, cOptions and nSubChannel, and passes them in that order to the store type
        /// constructor. The whole text is a single + expression of literals. Cuts inside words,
        /// such as "idAbo" + "nent", join back seamlessly, and the text is identical to one
        /// unbroken literal.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView1()
        {
            // Arguments to the type constructor on the SELECT VALUE line are positional, so their
            // order must follow the declared order of the store type's properties. The order of
            // the aliases in the inner SELECT does not matter, because each argument names its
            // alias explicitly. The SELECT VALUE form makes each result row a single store-type
            // instance rather than a row of separate columns.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._AbonentChannel", "\r\n    SELECT VALUE -- Constructing _AbonentChannel\r\n        [YasenModelOld.Store._AbonentChannel](T1.[_AbonentChannel.idAbonent], T1.[_AbonentChannel.cOptions], T1.[_Abo" +
                    "nentChannel.nSubChannel])\r\n    FROM (\r\n        SELECT \r\n            T.idAbonent AS [_AbonentChannel.idAbo" +
                    "nent], \r\n            T.cOptions AS [_AbonentChannel.cOptions], \r\n            T.nSubChannel" +
                    " AS [_AbonentChannel.nSubChannel], \r\n            True AS _from0\r\n        FROM YasenOldEntitie" +
                    "s.C_AbonentChannel AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _AbonentGroup. It copies five properties of C_AbonentGroup, id,
        /// cName, bMoving, imgImage and ParentId, in that order into the store type constructor. As
        /// in the other views, the store set name, the store type name and the conceptual set name
        /// differ only in their prefixes.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView2()
        {
            // Each property keeps its own name on both sides. T.bMoving becomes
            // [_AbonentGroup.bMoving] in the subquery and is read back as
            // T1.[_AbonentGroup.bMoving] by the constructor. A property renamed only on the
            // conceptual side therefore needs just its T.x reference changed; the alias and the
            // constructor argument can stay as they are.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._AbonentGroup", "\r\n    SELECT VALUE -- Constructing _AbonentGroup\r\n        [YasenModelOld.Store._AbonentGroup](T1.[_AbonentGroup.id], T1.[_AbonentGroup.cName], T1.[_AbonentGroup.bMoving" +
                    "], T1.[_AbonentGroup.imgImage], T1.[_AbonentGroup.ParentId])\r\n    FROM (\r\n        SELECT \r\n     " +
                    "       T.id AS [_AbonentGroup.id], \r\n            T.cName AS [_AbonentGroup.cName], \r\n      " +
                    "      T.bMoving AS [_AbonentGroup.bMoving], \r\n            T.imgImage AS [_AbonentGroup.img" +
                    "Image], \r\n            T.ParentId AS [_AbonentGroup.ParentId], \r\n            True AS _from0" +
                    "\r\n        FROM YasenOldEntities.C_AbonentGroup AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _AbonentRouting. It copies seven properties of C_AbonentRouting:
        /// cMyMaskVip, cMaskVip, cRetranslateVip, nChannelSub, lRetranslate, nOrder and
        /// cDescription. Unlike the _Abonent, _AbonentGroup and _Channel views, it selects no
        /// column named id. The query still only copies values one to one from the conceptual set.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView3()
        {
            // The outer query has two layers. T1 is the row produced by the inner SELECT, with one
            // named field per alias, and the SELECT VALUE line turns that row into one instance of
            // YasenModelOld.Store._AbonentRouting. Adding a property takes three matching edits: a
            // T.x AS alias line inside, a constructor argument outside, and a fresh view hash.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._AbonentRouting", "\r\n    SELECT VALUE -- Constructing _AbonentRouting\r\n        [YasenModelOld.Store._AbonentRouting](T1.[_AbonentRout" +
                    "ing.cMyMaskVip], T1.[_AbonentRouting.cMaskVip], T1.[_AbonentRouting.cRetranslateVip], T1.[_Abo" +
                    "nentRouting.nChannelSub], T1.[_AbonentRouting.lRetranslate], T1.[_AbonentRouting.nOrder], T1.[" +
                    "_AbonentRouting.cDescription])\r\n    FROM (\r\n        SELECT \r\n            T.cMyMaskVip AS [_Ab" +
                    "onentRouting.cMyMaskVip], \r\n            T.cMaskVip AS [_AbonentRouting.cMaskVip], \r\n            T." +
                    "cRetranslateVip AS [_AbonentRouting.cRetranslateVip], \r\n            T.nChannelSub AS [_Abo" +
                    "nentRouting.nChannelSub], \r\n            T.lRetranslate AS [_AbonentRouting.lRetranslate], \r\n  " +
                    "          T.nOrder AS [_AbonentRouting.nOrder], \r\n            T.cDescription AS [_Abonent" +
                    "Routing.cDescription], \r\n            True AS _from0\r\n        FROM YasenOldEntities.C_Abonent" +
                    "Routing AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _Channel. It copies eight properties of C_Channel, id, cName,
        /// cShortName, bOnlineTestingAllowed, bUsing, cOptColumnType, bShowColumn and bShowToUser,
        /// into the store type constructor in that order. No filtering, conversion or defaulting
        /// happens, so each stored value passes through unchanged.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView4()
        {
            // Even keywords are cut across pieces here: the final "T" + "rue AS _from0" forms the
            // constant column. When editing, read the concatenation as one text. A search for a
            // whole word may miss it because the word spans two literals, and any change still has
            // to be reflected in the view hash.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._Channel", "\r\n    SELECT VALUE -- Constructing _Channel\r\n        [YasenModelOld.Store._Channel](T1.[_Channel.id], T1.[" +
                    "_Channel.cName], T1.[_Channel.cShortName], T1.[_Channel.bOnlineTestingAllowed], T1.[_Channel." +
                    "bUsing], T1.[_Channel.cOptColumnType], T1.[_Channel.bShowColumn], T1.[_Channel.bShowToUser])\r" +
                    "\n    FROM (\r\n        SELECT \r\n            T.id AS [_Channel.id], \r\n            T.cName AS [_Cha" +
                    "nnel.cName], \r\n            T.cShortName AS [_Channel.cShortName], \r\n            T.bOnlineTest" +
                    "ingAllowed AS [_Channel.bOnlineTestingAllowed], \r\n            T.bUsing AS [_Channel.bUsing]" +
                    ", \r\n            T.cOptColumnType AS [_Channel.cOptColumnType], \r\n            T.bShowColumn A" +
                    "S [_Channel.bShowColumn], \r\n            T.bShowToUser AS [_Channel.bShowToUser], \r\n            T" +
                    "rue AS _from0\r\n        FROM YasenOldEntities.C_Channel AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _ChannelSub. It copies eight properties of C_ChannelSub, id,
        /// idChannel, cName, cDeviceNum, idSubChannel, lActive, cLocalComPort and xmlSets, into the
        /// store type constructor in that order. Two of them, idChannel and idSubChannel, are
        /// copied as plain values like the rest; the view does no join to relate them to other
        /// sets.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView5()
        {
            // The query has no WHERE clause, so every conceptual row in C_ChannelSub maps to
            // exactly one store row with identical values. If the conceptual set were empty, the
            // view would simply produce no rows, since nothing in the text requires at least one
            // row.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._ChannelSub", "\r\n    SELECT VALUE -- Constructing _ChannelSub\r\n        [YasenModelOld.Store._ChannelSub](T1.[_ChannelSub.id]" +
                    ", T1.[_ChannelSub.idChannel], T1.[_ChannelSub.cName], T1.[_ChannelSub.cDeviceNum], T1.[_Channe" +
                    "lSub.idSubChannel], T1.[_ChannelSub.lActive], T1.[_ChannelSub.cLocalComPort], T1.[_ChannelSub." +
                    "xmlSets])\r\n    FROM (\r\n        SELECT \r\n            T.id AS [_ChannelSub.id], \r\n            T.id" +
                    "Channel AS [_ChannelSub.idChannel], \r\n            T.cName AS [_ChannelSub.cName], \r\n            " +
                    "T.cDeviceNum AS [_ChannelSub.cDeviceNum], \r\n            T.idSubChannel AS [_ChannelSub.idSubCh" +
                    "annel], \r\n            T.lActive AS [_ChannelSub.lActive], \r\n            T.cLocalComPort AS [_" +
                    "ChannelSub.cLocalComPort], \r\n            T.xmlSets AS [_ChannelSub.xmlSets], \r\n            True A" +
                    "S _from0\r\n        FROM YasenOldEntities.C_ChannelSub AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _DataOwner. It copies four properties of C_DataOwner, id,
        /// nMessageType, cColumnName1 and cColumnName2, into the store type constructor in that
        /// order. Like the others, it returns a pair whose key starts with the store container name
        /// set in the constructor.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView6()
        {
            // The property values are carried verbatim. Whatever cColumnName1 and cColumnName2
            // hold is passed through as data and never evaluated by this view. The only constant
            // the query adds is the True value of _from0, which is not passed to the constructor.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._DataOwner", "\r\n    SELECT VALUE -- Constructing _DataOwner\r\n        [YasenModelOld.Store._DataOwner](T1.[_DataOwner.id], T1.[_DataOwn" +
                    "er.nMessageType], T1.[_DataOwner.cColumnName1], T1.[_DataOwner.cColumnName2])\r\n    FROM (\r\n    " +
                    "    SELECT \r\n            T.id AS [_DataOwner.id], \r\n            T.nMessageType AS [_DataOwner.nMe" +
                    "ssageType], \r\n            T.cColumnName1 AS [_DataOwner.cColumnName1], \r\n            T.cColumnName2 A" +
                    "S [_DataOwner.cColumnName2], \r\n            True AS _from0\r\n        FROM YasenOldEntities.C_Data" +
                    "Owner AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _MessageType. It copies eight properties of C_MessageType, id,
        /// cName, cTable, lShowInQueue, sDataField, nVipType, cOrderByClause and lUseTempTable,
        /// into the store type constructor in that order. The string is again one + expression of
        /// literals, so the line breaks in the source have no effect on the text.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView7()
        {
            // Values such as cTable and cOrderByClause are only copied from one property to the
            // other. The view neither splices them into its own query text nor interprets them, so
            // their contents cannot change the shape of this query.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._MessageType", "\r\n    SELECT VALUE -- Constructing _MessageType\r\n        [YasenModelOld.Store._MessageType](T1.[_MessageType.id], T1.[_MessageType.cName], T1.[_MessageType.cTable], " +
                    "T1.[_MessageType.lShowInQueue], T1.[_MessageType.sDataField], T1.[_MessageType.nVipType], T1.[_MessageType.cOrderByClause], T1.[_MessageType.lUseTempTable])\r\n " +
                    "   FROM (\r\n        SELECT \r\n            T.id AS [_MessageType.id], \r\n            T.cName AS [_MessageType.cName], \r\n            T.cT" +
                    "able AS [_MessageType.cTable], \r\n            T.lShowInQueue AS [_MessageType.lShowInQueue], \r\n      " +
                    "      T.sDataField AS [_MessageType.sDataField], \r\n            T.nVipType AS [_MessageType.nVipType]" +
                    ", \r\n            T.cOrderByClause AS [_MessageType.cOrderByClause], \r\n            T.lUseTempTable AS" +
                    " [_MessageType.lUseTempTable], \r\n            True AS _from0\r\n        FROM YasenOldEntities.C_Mess" +
                    "ageType AS T\r\n    ) AS T1");
        }
        /// <summary>
        /// View for the store set _MessageTypeAbonent. It copies four properties of
        /// C_MessageTypeAbonent, nMsgType, nAbonentGroup, cSendParent and id, into the store type
        /// constructor in that order. Here id is the last argument rather than the first: the
        /// positional order follows this store type's own property order, not a pattern shared with
        /// the other views.
        /// </summary>
        private System.Collections.Generic.KeyValuePair<string, string> GetView8()
        {
            // Placing id in the wrong position would hand its value to nMsgType's constructor
            // parameter and nMsgType's value to id. That would go unnoticed wherever the two types
            // are compatible. Keep the argument list aligned with the store type's declaration
            // whenever either one changes.
            return new System.Collections.Generic.KeyValuePair<string, string>("YasenModelOldStoreContainer._MessageTypeAbonent", "\r\n    SELECT VALUE -- Constructing _MessageTypeAbonent\r\n        [YasenModelOld.Store._MessageTypeAbonent](T1.[_MessageTypeAbonent.nMsgType], T1.[_MessageTypeAbo" +
                    "nent.nAbonentGroup], T1.[_MessageTypeAbonent.cSendParent], T1.[_MessageTypeAbonent.id])\r\n   " +
                    " FROM (\r\n        SELECT \r\n            T.nMsgType AS [_MessageTypeAbonent.nMsgType], \r\n            T.nAbo" +
                    "nentGroup AS [_MessageTypeAbonent.nAbonentGroup], \r\n            T.cSendParent AS [_MessageTypeA" +
                    "bonent.cSendParent], \r\n            T.id AS [_MessageTypeAbonent.id], \r\n            True AS _from0" +
                    "\r\n        FROM YasenOldEntities.C_MessageTypeAbonent AS T\r\n    ) AS T1");
        }
    }
}
