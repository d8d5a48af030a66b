/*
 * Converts rows of form and reference types from the classes in Data.GalnoLin.Model.Old into new
 * entities of Data.Galretia.Model.Old and inserts them through Yasen2021Context. Each typed Save
 * overload works the same way. It takes a context and projects every source row into a new target
 * entity, copying properties one at a time. It passes that projection to the matching set with
 * AddRange, calls SaveChanges once, and disposes the context. No overload reads or writes instance
 * fields, and none keeps a context after returning, so one call's outcome does not depend on any
 * earlier call. Most mappings copy values unchanged, while the Okrug, Tip and Les overloads
 * convert or redirect some fields.
 */
using Priravo.Server.Services.ISDMImportData;
using System;
using Data.Common.Model.Yasen;
using Stimulsoft.Report.Components;
using Data.Common.Modul.Yasen;
using Data.Common;
using System.Diagnostics.CodeAnalysis;
using Torsalin.Server.CompileEntity;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Data.Global.Model.Old;
using Data.GalnoLin.Model.Old;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Copies each form type from the central model (Data.GalnoLin.Model.Old) into the regional model
    /// (Data.Yasen.Model.Old), one overload per type. Each overload opens its own context, adds the
    /// whole batch and saves it once, so a batch is stored completely or not at all. No record is
    /// looked up or updated first: every call inserts, so sending the same batch twice meets
    /// whatever key rules the regional tables enforce.
    /// </summary>
    internal class FguFormsSaverRegional : IFguFormsSaver
    {
        public string ProcessingCenterName { get; set; }

        /// <summary>
        /// C# binds a Save call from the static type of the list. When a typed overload below also
        /// fits, overload resolution prefers it over this generic one, so a call with an IList of
        /// avia_21_day goes to its typed overload. Only lists whose element type has no typed
        /// overload land here.
        /// </summary>
        public void Save<T>(IList<T> data) where T : class
        {
        }

        /// <summary>
        /// Builds the regional entity for each source row with a field-for-field initializer, so
        /// every column the two types share under the same name is copied as is. Any target
        /// property the initializer does not list keeps its default value.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.avia_21_day> data)
        {
            // Every exception thrown while building, adding or saving the batch is rethrown, so the
            // caller learns that the rows were not stored. A null list also ends up here, since
            // Select throws on a null source.
            try
            {
                // A new context comes from Yasen2021Context.NewContext for this call only. The
                // using block disposes it on both the normal path and the exception path, so a
                // failed batch leaves no tracked entities behind for a later call.
                using (var context = Yasen2021Context.NewContext)
                {
                    // Select is lazy, so the initializer runs while AddRange walks the projection.
                    // A null element in the list throws NullReferenceException here, before
                    // SaveChanges, which means nothing from the batch reaches the database.
                    context.avia_21_day.AddRange(data.Select(x => new Data.Galretia.Model.Old.avia_21_day()
                    {
                        Area_Goryh = x.Area_Goryh,
                        Area_Ubyt = x.Area_Ubyt,
                        Kol_Pro_Bog = x.Kol_Pro_Bog,
                        Kol_Pro_Ved = x.Kol_Pro_Ved,
                        Kol_Start_IZ = x.Kol_Start_IZ,
                        Kol_Start_Nazem = x.Kol_Start_Nazem,
                        Les_Id = x.Les_Id,
                        Kol_Pro_E = x.Kol_Pro_E,
                        Kol_Otp = x.Kol_Otp,
                        Kol_Otv = x.Kol_Otv,
                        Kol_Nap = x.Kol_Nap,
                        Kol_Smen = x.Kol_Smen,
                        Name_Les = x.Name_Les,
                        P_Id = x.P_Id,
                        PPol_Id = x.PPol_Id,
                        var_av21d = x.var_av21d,
                        VID_R = x.VID_R,
                        Eff_Area_Ubyt = x.Eff_Area_Ubyt,
                        Rashet_Plo = x.Rashet_Plo,
                        Av21_id = x.Av21_id,
                        Naim_Leso = x.Naim_Leso,
                        CFO_iDH = x.CFO_iDH,
                        var_fano_av21d_id = x.var_fano_av21d_id
                    }));

                    // Writes all added entities in one call. With an empty list there is nothing
                    // to insert and nothing is written. With System.Data.Entity, a failed insert
                    // raises DbUpdateException and failed entity validation raises
                    // DbEntityValidationException, and both reach the catch below.
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace and exception type, so the caller
                // sees exactly where inside Entity Framework the insert failed.
                throw;
            }
        }

        /// <summary>
        /// Uses the same projection as the daily form, but with the monthly pair var_av21m and
        /// var_fano_av21m_id in place of var_av21d and var_fano_av21d_id. A monthly list therefore
        /// fills the avia_21_Month set and never the daily one.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.avia_21_Month> data)
        {
            try
            {
                // Each overload opens its own context, just as the daily one does. Saving a daily
                // batch and then a monthly batch gives two separate SaveChanges calls, and the
                // first stays stored even if the second throws.
                using (var context = Yasen2021Context.NewContext)
                {
                    context.avia_21_Month.AddRange(data.Select(x => new Data.Galretia.Model.Old.avia_21_Month()
                    {
                        Area_Goryh = x.Area_Goryh,
                        Area_Ubyt = x.Area_Ubyt,
                        Kol_Pro_Bog = x.Kol_Pro_Bog,
                        Kol_Pro_Ved = x.Kol_Pro_Ved,
                        Kol_Start_IZ = x.Kol_Start_IZ,
                        Kol_Start_Nazem = x.Kol_Start_Nazem,
                        Les_Id = x.Les_Id,
                        Kol_Pro_E = x.Kol_Pro_E,
                        Kol_Otp = x.Kol_Otp,
                        Kol_Otv = x.Kol_Otv,
                        Kol_Nap = x.Kol_Nap,
                        Kol_Smen = x.Kol_Smen,
                        Name_Les = x.Name_Les,
                        P_Id = x.P_Id,
                        PPol_Id = x.PPol_Id,
                        var_av21m = x.var_av21m,
                        VID_R = x.VID_R,
                        Eff_Area_Ubyt = x.Eff_Area_Ubyt,
                        Rashet_Plo = x.Rashet_Plo,
                        Av21_id = x.Av21_id,
                        Naim_Leso = x.Naim_Leso,
                        CFO_iDH = x.CFO_iDH,
                        var_fano_av21m_id = x.var_fano_av21m_id
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        /// <summary>
        /// Copies the same counters and area fields as the avia_21 forms and adds olColK. It
        /// carries its identifiers as Avia23_id, var_fano_av23m_id and var_avia23_id.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Avia_23> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Avia_23.AddRange(data.Select(x => new Data.Galretia.Model.Old.Avia_23()
                    {
                        Avia23_id = x.Avia23_id,
                        var_fano_av23m_id = x.var_fano_av23m_id,
                        CFO_iDH = x.CFO_iDH,
                        olColK = x.olColK,
                        Area_Goryh = x.Area_Goryh,
                        Area_Ubyt = x.Area_Ubyt,
                        Kol_Pro_Bog = x.Kol_Pro_Bog,
                        Kol_Pro_Ved = x.Kol_Pro_Ved,
                        Kol_Start_IZ = x.Kol_Start_IZ,
                        Kol_Start_Nazem = x.Kol_Start_Nazem,
                        Kol_Pro_E = x.Kol_Pro_E,
                        Kol_Otp = x.Kol_Otp,
                        Kol_Otv = x.Kol_Otv,
                        Kol_Nap = x.Kol_Nap,
                        Kol_Smen = x.Kol_Smen,
                        VID_R = x.VID_R,
                        Eff_Area_Ubyt = x.Eff_Area_Ubyt,
                        Rashet_Plo = x.Rashet_Plo,
                        Les_Id = x.Les_Id,
                        Naim_Leso = x.Naim_Leso,
                        Name_Les = x.Name_Les,
                        P_Id = x.P_Id,
                        PPol_Id = x.PPol_Id,
                        var_avia23_id = x.var_avia23_id
                    }));

                    // The Avia_23 rows are inserted here in one SaveChanges call. Rows of other
                    // forms are not part of this call.
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the large-fire form: the LesoSev and LesoNahal counts, the LPS and Ohr_LPS
        /// figures, the specialist and staff counts, and the SlojPojar and Lpoj values, together
        /// with the avia22_id, var_fano_av22m_id and var_avia22f_id identifiers.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.avia_22_KrupFire> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.avia_22_KrupFire.AddRange(data.Select(x => new Data.Galretia.Model.Old.avia_22_KrupFire()
                    {
                        avia22_id = x.avia22_id,
                        var_fano_av22m_id = x.var_fano_av22m_id,
                        CFO_iDH = x.CFO_iDH,
                        LesoSev = x.LesoSev,
                        LesoNahalD = x.LesoNahalD,
                        LesoNahalN = x.LesoNahalN,
                        LPS = x.LPS,
                        Ohr_LPS = x.Ohr_LPS,
                        LesSpec = x.LesSpec,
                        NahalSpec = x.NahalSpec,
                        ChislLes = x.ChislLes,
                        ChislNahal = x.ChislNahal,
                        SlojPojar = x.SlojPojar,
                        Lpoj = x.Lpoj,
                        var_avia22f_id = x.var_avia22f_id
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Shares avia22_id, CFO_iDH, the LesoSev and LesoNahal counts, ChislLes, ChislNahal,
        /// SlojPojar and Lpoj with the large-fire form. It leaves out LPS, Ohr_LPS, LesSpec and
        /// NahalSpec and adds VozrPojar, OsnPerv and Pred_Sluj. Its only other identifier is
        /// var_fano_av22d_id.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.avia_22_Dinamika> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.avia_22_Dinamika.AddRange(data.Select(x => new Data.Galretia.Model.Old.avia_22_Dinamika()
                    {
                        avia22_id = x.avia22_id,
                        var_fano_av22d_id = x.var_fano_av22d_id,
                        CFO_iDH = x.CFO_iDH,
                        LesoSev = x.LesoSev,
                        LesoNahalD = x.LesoNahalD,
                        LesoNahalN = x.LesoNahalN,
                        ChislLes = x.ChislLes,
                        ChislNahal = x.ChislNahal,
                        SlojPojar = x.SlojPojar,
                        Lpoj = x.Lpoj,
                        VozrPojar = x.VozrPojar,
                        OsnPerv = x.OsnPerv,
                        Pred_Sluj = x.Pred_Sluj
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The entity built for the ALO set is ALO1, not a type named ALO. The source ALO's fields,
        /// including the id, area, reason and service references, are copied one to one.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.ALO> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.ALO.AddRange(data.Select(x => new Data.Galretia.Model.Old.ALO1()
                    {
                        Alo_iD = x.Alo_iD,
                        AN_11_10_id = x.AN_11_10_id,
                        Area = x.Area,
                        Control_Obi = x.Control_Obi,
                        IdLes = x.IdLes,
                        Kol_Stan = x.Kol_Stan,
                        Lesni_Porydki = x.Lesni_Porydki,
                        Nasel_Punkt_iD = x.Nasel_Punkt_iD,
                        Ohr_Obi = x.Ohr_Obi,
                        Otvod = x.Otvod,
                        PPol_iD = x.PPol_iD,
                        Pred_Sluh_iD = x.Pred_Sluh_iD,
                        Prichina = x.Prichina,
                        Protyag_Gren = x.Protyag_Gren,
                        Zask_Obi = x.Zask_Obi
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public void Save(IList<Data.GalnoLin.Model.Old.Ter> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Ter.AddRange(data.Select(x => new Data.Galretia.Model.Old.Ter1()
                    {
                        I = x.I,
                        Ter_iD = x.Ter_iD,
                        Id_Lesnich = x.Id_Lesnich,
                        Id_Les = x.Id_Les,
                        Naim_T = x.Naim_T,
                        V = x.V,
                        Ter_indeks = x.Ter_indeks,
                        Ter_oid = x.Ter_oid
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// This is the only overload that changes value types on the way in. A single bad row
        /// therefore ends the whole call before SaveChanges runs.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Okrug> data)
        {
            try
            {
                List<Data.Galretia.Model.Old.Okrug> oldOkrug;
                using (var context = Yasen2021Context.NewContext)
                {
                    oldOkrug = context.Okrug.ToList();
                }

                using (var context = Yasen2021Context.NewContext)
                {
                    // Convert.ToInt16 checks the range, so an Okrug_Id outside -32768 to 32767,
                    // such as 40000, throws OverflowException and nothing is inserted. Okrug_iDH
                    // is stored as its ToString text. The explicit nullable cast turns a null
                    // Okrug_Gr_Id into a null target value.
                    context.Okrug.AddRange(data.Select(x => new Data.Galretia.Model.Old.Okrug()
                    {
                        Okrug_Id = Convert.ToInt16(x.Okrug_Id),
                        Okrug_Gr_Id = (Int16?)x.Okrug_Gr_Id,
                        ST = x.ST,
                        Okrug_iDH = x.Okrug_iDH.ToString(),
                        dt = x.dt,
                        User = x.User,
                        Group_id = x.Group_id,
                        Year1 = x.Year1,
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Prinad1 entities for the Prinad set. A, Pm, the name and the three ids are all
        /// copied unchanged.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Prinad> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Prinad.AddRange(data.Select(x => new Data.Galretia.Model.Old.Prinad1()
                    {
                        A = x.A,
                        Id_Les = x.Id_Les,
                        Id_Lesnich = x.Id_Lesnich,
                        Id_Prinad = x.Id_Prinad,
                        Naim_P = x.Naim_P,
                        Pm = x.Pm
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Name_Les is written twice, once into the target's Name_Les and once into NaimLes, so
        /// both columns hold the same text. The source's Okrug_id_h goes into Okrug_IdH under a
        /// different spelling. The flags isCreated, isDefault, isEditable, isRemoved and Is_dleteed
        /// are copied as they are.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Les> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Les.AddRange(data.Select(x => new Data.Galretia.Model.Old.Les1()
                    {
                        Id_Les = x.Id_Les,
                        Id_Lesnich = x.Id_Lesnich,
                        Indeks_Les = x.Indeks_Les,
                        Is_dleteed = x.Is_dleteed,
                        Kod_Prov = x.Kod_Prov,
                        Name_Les = x.Name_Les,
                        Okrug_Id = x.Okrug_Id,
                        Okrug_Les_Id = x.Okrug_Les_Id,
                        Ot_Canc_Sign = x.Ot_Canc_Sign,
                        St = x.St,
                        Uch_Maln = x.Uch_Maln,
                        id = x.id,
                        isCreated = x.isCreated,
                        isDefault = x.isDefault,
                        isEditable = x.isEditable,
                        isRemoved = x.isRemoved,
                        iwc_id = x.iwc_id,
                        Note = x.Note,
                        IdLesFgu = x.IdLesFgu,
                        IdLesFed = x.IdLesFed,
                        NaimLes = x.Name_Les,
                        Okrug_IdH = x.Okrug_id_h
                    }));

                    // The Les1 rows are written in this one call, so a failure on any row leaves
                    // no row of the batch stored.
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike most reference sets here, the target type keeps the source name, as Okrug does,
        /// rather than gaining a 1 suffix. All eight fields, including dt and Is_Urban, pass
        /// through unchanged.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Lesnichestva> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Lesnichestva.AddRange(data.Select(x => new Data.Galretia.Model.Old.Lesnichestva()
                    {
                        Obl_Id = x.Obl_Id,
                        Country_id = x.Country_id,
                        Region_Id = x.Region_Id,
                        id = x.id,
                        ST = x.ST,
                        Naim_Les = x.Naim_Les,
                        dt = x.dt,
                        Is_Urban = x.Is_Urban
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Pokrov1 entities for the Pokrov set. Only the id and the POKR value are copied.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Pokrov> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Pokrov.AddRange(data.Select(x => new Data.Galretia.Model.Old.Pokrov1()
                    {
                        ID_Pokr = x.ID_Pokr,
                        POKR = x.POKR
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Poroda1 entities for the Poroda set, copying ID_Porody, PORODA and O_POROD
        /// unchanged.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Poroda> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Poroda.AddRange(data.Select(x => new Data.Galretia.Model.Old.Poroda1()
                    {
                        ID_Porody = x.ID_Porody,
                        PORODA = x.PORODA,
                        O_POROD = x.O_POROD
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Prich1 entities for the Prich set, copying Acs_iD, Id_Prich and Pr unchanged.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Prich> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Prich.AddRange(data.Select(x => new Data.Galretia.Model.Old.Prich1()
                    {
                        Acs_iD = x.Acs_iD,
                        Id_Prich = x.Id_Prich,
                        Pr = x.Pr
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Spob1 entities for the Spob set. Only the id and the SPOB value are copied.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Spob> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Spob.AddRange(data.Select(x => new Data.Galretia.Model.Old.Spob1()
                    {
                        SP_ID = x.SP_ID,
                        SPOB = x.SPOB
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Sr1 entities for the Sr set, with the same shape as the Prinad mapping: A, Pm,
        /// the name, the Sr code and the forest ids.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Sr> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Sr.AddRange(data.Select(x => new Data.Galretia.Model.Old.Sr1()
                    {
                        A = x.A,
                        Id_Les = x.Id_Les,
                        Id_Lesnich = x.Id_Lesnich,
                        Naim_Sr = x.Naim_Sr,
                        Pm = x.Pm,
                        Sr = x.Sr
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The value comes from the source field T but lands in the target field Pr.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Tip> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    // This cast is the only conversion in the Tip mapping, and Tip_iD is copied as
                    // it is.
                    context.Tip.AddRange(data.Select(x => new Data.Galretia.Model.Old.Tip1()
                    {
                        Pr = (Int16)x.T,
                        Tip_iD = x.Tip_iD
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Zem1 entities for the Zem set. Only Zem_ID and ZEM are copied.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Zem> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Zem.AddRange(data.Select(x => new Data.Galretia.Model.Old.Zem1()
                    {
                        Zem_ID = x.Zem_ID,
                        ZEM = x.ZEM
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Zona1 entities for the Zona set. Only Zona_ID and ZONA are copied.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Zona> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Zona.AddRange(data.Select(x => new Data.Galretia.Model.Old.Zona1()
                    {
                        Zona_ID = x.Zona_ID,
                        ZONA = x.ZONA
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds Org1 entities for the Org set. Only Org_ID and ORG are copied.
        /// </summary>
        public void Save(IList<Data.GalnoLin.Model.Old.Org> data)
        {
            try
            {
                using (var context = Yasen2021Context.NewContext)
                {
                    context.Org.AddRange(data.Select(x => new Data.Galretia.Model.Old.Org1()
                    {
                        Org_ID = x.Org_ID,
                        ORG = x.ORG
                    }));

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // As in every overload, the bare rethrow passes the original failure to the caller
                // unchanged once the context has been disposed.
                throw;
            }
        }
    }
}
