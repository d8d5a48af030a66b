/*
 * Loads entities from an Entity Framework context found by service name, then fills in related
 * rows and lookup codes before returning them. Both MaterializeData overloads call the base loader
 * and pass the result through fixMaterializedData. A row that no longer exists comes back as a
 * TorsalinRawDeletedObject marker instead of an error. fixMaterializedData opens its own context
 * on each call and handles four entity types. For Fires, Nalet, FirePreventionLiability and
 * Dogovor it loads empty child collections, and for Fires and Nalet it also copies codes from the
 * Leshoz and ALO tables into members found by reflection; any other object passes through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Torsalin.Common.DataBase;
using Torsalin.Common.Serialization;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Priravo.Common.Model.Adjustments;
using Torsalin.Server.Services.Context;
using Data.Galretia.Model.Old;
using Priravo.Server.Linking.Model;

namespace Priravo.Server.Linking.ParsersAndMaterializers
{   
    public class ServerDataMaterializer : DataMaterializer
    {
        /// <summary>
        /// The name used to resolve the IContextDataService from RC each time a context is created.
        /// </summary>
        string contextServiceName;
        public ServerDataMaterializer(string contextServiceName)
            : base(getContextFunction:null)
        {
            this.contextServiceName = contextServiceName;
        }

        protected override ObjectContext CreateContext()
        {
            // Each call resolves the service again and asks its factory for a context; the caller
            // owns it, as fixMaterializedData shows by disposing it with using.
            var context = RC.Get<IContextDataService>( contextServiceName ).EfContextFactory.GetContext();
            // Loads entity metadata from the assembly that defines the context type before any
            // query runs against it.
            context.MetadataWorkspace.LoadFromAssembly(context.GetType().Assembly);
            return context;
        }

        /// <summary>
        /// A missing row is caught as ObjectNotFoundException and returned as a deletion marker
        /// that carries the table name and the key text.
        /// </summary>
        public override object MaterializeData(TableName tableName, string keyId)
        {
            try
            {
                return fixMaterializedData( base.MaterializeData(tableName, keyId) );
            }
            catch (ObjectNotFoundException )
            {
                return new TorsalinRawDeletedObject()
                {
                    TableName = (string)tableName,
                    KeyId = keyId
                };
            }
            catch { throw; }
        }

        public override object MaterializeData(TableName tableName, Dictionary<string, object> keyValues)
        {
            try
            {
                return fixMaterializedData( base.MaterializeData(tableName, keyValues) );
            }
            catch (ObjectNotFoundException)
            {
                // The marker holds one key, so it is built only for a single-column key; a key
                // value 15 gives KeyId "15", and composite keys end in NotSupportedException.
                if( keyValues.Count == 1)
                return new TorsalinRawDeletedObject()
                {
                    TableName = (string)tableName,
                    KeyId = keyValues.First().Value.ToString()
                };
                throw new NotSupportedException();
            }
            catch { throw; }
        }

        /// <summary>
        /// Changes the given object in place and returns it; the recursive call for a Nalet's fires
        /// opens and disposes a second context of its own.
        /// </summary>
        private object fixMaterializedData(object obj)
        {
            // The cast requires CreateContext to return a YasenOldEntities context; any other type
            // throws InvalidCastException here.
            using (var context = (YasenOldEntities)CreateContext())
            {
                Fires fire = obj as Fires;
                if (fire != null)
                {
                    var model = new NaletAdjustmentModel();
                    // Any failure while resolving or filling the adjustment saver is swallowed,
                    // and the model keeps its defaults, so NaletWork loading then depends on the
                    // default IsNaletManagement.
                    try
                    {
                        var saver = RC.Get<IAdjustmentSaver>();
                        if (saver != null)
                        {
                            var s = RC.Get<IAdjustmentSaver>();
                            s.Fill(model);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if (model.IsNaletManagement)
                    {
                        // Rows are fetched only when the collection is empty and the database
                        // holds matching rows, so an already filled collection never gets
                        // duplicates.
                        if ((fire.NaletWork == null || fire.NaletWork.Count == 0) && context.NaletWork.Any(o => o.id_fires == fire.id))
                        {
                            if (fire.NaletWork == null)
                                fire.NaletWork = new TrackableCollection<NaletWork>();
                            foreach (var fw in context.NaletWork
                                .Include("Nalet")
                                .Include("Vrem")
                                .Include("Prinad")
                                .Include("Nalet.VS")
                                .Include("Nalet.NaletLich")
                                .Include("Nalet.NaletGruppa")
                                .Include("Nalet.NaletOsmotr")
                                .Include("Nalet.VS.Marka")
                                .Where(o => o.id_fires == fire.id))
                            {
                                fire.NaletWork.Add(fw);
                            }
                        }
                    }

                    // Culprit rows are loaded whatever the adjustment setting is, with the same
                    // empty-then-exists check.
                    if ((fire.CulpritFire == null || fire.CulpritFire.Count == 0) && context.CulpritFire.Any(o => o.FireId == fire.id))
                    {
                        if (fire.CulpritFire == null)
                            fire.CulpritFire = new TrackableCollection<CulpritFire>();
                        foreach (var cf in context.CulpritFire.Where(o => o.FireId == fire.id))
                            fire.CulpritFire.Add(cf);
                    }

                    foreach (var d in fire.Dinamika)
                    {
                        if (d.DinamikaKvartal.Any())
                        {
                            // Joins each Dinamika's DinamikaKvartal rows into text: Kvartal 12 and
                            // 15 with Vydel 3 and 7 give cKvartal "12, 15" and cVydel "3, 7";
                            // entries with no rows keep their values.
                            d.cKvartal = string.Join(", ", d.DinamikaKvartal.Select(x => x.Kvartal));
                            d.cVydel = string.Join(", ", d.DinamikaKvartal.Select(x => x.Vydel));
                        }
                    }

                    // The flags include non-public and static members, so each Name.Contains
                    // lookup below can reach non-public members and takes the first match.
                    var props = fire.GetType()
                        .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static |
                                       BindingFlags.NonPublic);

                    // First throws InvalidOperationException when no Leshoz has the fire's
                    // LeshozId, so every fire must reference an existing Leshoz.
                    var leshoz = context.Leshoz.First(x => x.LeshozId == fire.LeshozId);
                    props.First(x => x.Name.Contains("cod_leshoz")).SetValue(fire, leshoz.cod_leshoz, null);

                    if (fire.LesvoId != null && fire.LesvoId != Guid.Empty)
                    {
                        // LesvoId is matched against LeshozId in the same Leshoz table, and only
                        // when it is set and not Guid.Empty.
                        var lesvo = context.Leshoz.First(x => x.LeshozId == fire.LesvoId);
                        props.First(x => x.Name.Contains("cod_lesvo")).SetValue(fire, lesvo.cod_lesvo, null);
                    }

                    if (fire.AloId != null && fire.AloId != Guid.Empty)
                    {
                        var alo = context.ALO.First(x => x.AloId == fire.AloId);
                        // A missing ALO row throws here, whereas the Nalet branch skips it.
                        props.First(x => x.Name.Contains("alo_bzo")).SetValue(fire, alo.alo_bzo, null);
                    }
                    // Fires returns here, so the later type checks never run for it.
                    return obj;
                }

                Nalet nalet = obj as Nalet;
                if (nalet != null)
                {
                    foreach (var naletlich in nalet.NaletLich)
                    {
                        var dinLSProps = typeof(DinLS).GetProperties(
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic);
                        foreach (var dinL in naletlich.LS.DinLS)
                        {
                            // Writes each DinLS row's own alo_bzo value back through the first
                            // member whose name contains alo_bzo.
                            dinLSProps.First(x => x.Name.Contains("alo_bzo")).SetValue(dinL, dinL.alo_bzo, null);
                        }
                        
                    }
                    var props = typeof(NaletOsmotr).GetProperties(BindingFlags.Instance | BindingFlags.Public |
                        BindingFlags.Static | BindingFlags.NonPublic);
                    foreach (var no in nalet.NaletOsmotr)
                    {
                        // FirstOrDefault lets NaletOsmotr rows with no matching ALO keep their
                        // current alo_bzo.
                        var alo = context.ALO.FirstOrDefault(x => x.AloId == no.AloId);
                        if( alo != null)
                            props.First( x => x.Name.Contains("alo_bzo")).SetValue( no, alo.alo_bzo, null );
                    }

                    // Each linked fire goes through the Fires branch recursively while this
                    // context is still open.
                    foreach (var nw in nalet.NaletWork)
                    {
                        if (nw.Fires != null)
                            fixMaterializedData(nw.Fires);
                    }
                    return nalet;
                }

                // This branch has no return of its own; it falls past the Dogovor check to the
                // final return.
                var firePreventionLiability = obj as FirePreventionLiability;
                if (firePreventionLiability != null)
                {
                    // Both collections use the empty-then-exists rule, keyed by
                    // FirePreventionLiabilityId.
                    if (firePreventionLiability.FirePrevention.Count == 0 && context.FirePrevention.Any(o => o.FirePreventionLiabilityId == firePreventionLiability.FirePreventionLiabilityId))
                    {
                        foreach (var fr in context.FirePrevention.Where(o => o.FirePreventionLiabilityId == firePreventionLiability.FirePreventionLiabilityId))
                            firePreventionLiability.FirePrevention.Add(fr);
                    }
                    if (firePreventionLiability.FireLiability.Count == 0 && context.FireLiability.Any(o => o.FirePreventionLiabilityId == firePreventionLiability.FirePreventionLiabilityId))
                    {
                        foreach (var fr in context.FireLiability.Where(o => o.FirePreventionLiabilityId == firePreventionLiability.FirePreventionLiabilityId))
                            firePreventionLiability.FireLiability.Add(fr);
                    }
                }

                var dogovor = obj as Dogovor;
                if (dogovor != null)
                {
                    // VS rows match on id_Dogovor and VSCostByType rows on DogovorId, both
                    // compared against dogovor.id.
                    if (dogovor.VS.Count == 0 && context.VS.Any(o => o.id_Dogovor == dogovor.id))
                    {
                        foreach (var vs in context.VS.Where(o => o.id_Dogovor == dogovor.id))
                            dogovor.VS.Add(vs);
                    }
                    if (dogovor.VSCostByType.Count == 0 && context.VSCostByType.Any(o => o.DogovorId == dogovor.id))
                    {
                        foreach (var vs in context.VSCostByType.Where(o => o.DogovorId == dogovor.id))
                            dogovor.VSCostByType.Add(vs);
                    }
                }
                return obj ;
            }
        }
    }
}
