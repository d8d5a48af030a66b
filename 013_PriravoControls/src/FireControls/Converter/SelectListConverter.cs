/*
 * Filters lists of Leshoz, Prinad and Zona records for WPF multi-bindings, picking a branch by the
 * parameter text "Lesvo", "Lestvo", "Prinad" or "Zona". Each branch reads its own positions in
 * values, so the order of the binding's inputs must match the branch it selects. A null first
 * value yields null before any branch runs. Any exception inside the branches, a failed cast
 * included, is caught and turns into null. Unknown parameters fall through to null, and
 * ConvertBack returns null.
 */
using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class SelectListConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // This check applies to every parameter, including "Prinad", which does not read
            // values[0] afterwards.
            if (values[0] == null)
            {
                return null;
            }
            try
            {
                var par = System.Convert.ToString(parameter);

                if (par == "Lesvo")
                {
                    List<Leshoz> allLesvo = values[0] as List<Leshoz>;
                    if (allLesvo == null || !allLesvo.Any())
                    {
                        return new List<Leshoz>();
                    }
                    // values[2] and values[1] are cast directly, so a missing or differently typed
                    // input throws here and the catch returns null. values[3] is optional and
                    // leaves filterAloId empty unless it holds a Guid.
                    bool isLeshozdlya03 = (bool)values[2];
                    Guid aloId = (Guid)values[1];
                    Guid filterAloId = Guid.Empty;
                    if (values[3] is Guid)
                    {
                        filterAloId = (Guid)values[3];
                    }



                    // leshozCode is the trimmed LhCode of the IPriravoAssociation obtained through
                    // RC, or an empty string when LhCode is null or empty.
                    IPriravoAssociation _associationService = RC.Get<IPriravoAssociation>();
                    string leshozCode = !string.IsNullOrEmpty(_associationService.LhCode)
                        ? _associationService.LhCode.Trim()
                        : "";


                    // Top-level records are those whose cod_lesvo is "00". allLesvoFilter starts
                    // as a separate list of them, so later narrowing leaves allLesvoSrc intact.
                    List<Leshoz> allLesvoSrc = allLesvo.Where(q => q.cod_lesvo == "00").ToList();
                    List<Leshoz> allLesvoFilter = allLesvoSrc.ToList();

                    // With a code set, only top-level records whose trimmed cod_leshoz equals it
                    // are kept. For example, code "12" keeps a record coded "12 " and drops one
                    // coded "13".
                    if (!string.IsNullOrWhiteSpace(leshozCode))
                    {
                        allLesvoFilter = allLesvoSrc.Where(x => x.cod_leshoz.Trim() == leshozCode).ToList();
                    }

                    // The kept records' LeshozId values form the parent set, and every record
                    // whose ParentId is in that set is appended after the parents.
                    var parentIds = allLesvoFilter.Select(x => x.LeshozId).ToList();
                    // Children are appended to the filtered list itself, which is a copy, so the
                    // top-level list allLesvoSrc does not gain them.
                    allLesvoFilter.AddRange(allLesvo.Where(x => x.ParentId != null && parentIds.Contains(x.ParentId.Value)));

                    // The ALO filter applies only when no code is set, and it rebuilds the list
                    // from scratch, dropping the children added above. It keeps top-level records
                    // with no AloId or the filter's AloId. It then adds every top-level record
                    // whose cod_leshoz and Prinad match a non-top-level record in that ALO, so a
                    // parent outside the ALO still appears when one of its sub-records is inside
                    // it.
                    if (filterAloId != Guid.Empty && string.IsNullOrWhiteSpace(leshozCode))
                    {
                        allLesvoFilter = allLesvoSrc.Where(q => q.AloId == null || q.AloId == filterAloId).ToList();
                        var lesvoInThisAloList = allLesvo.Where(q => (q.AloId == null || q.AloId == filterAloId) && q.cod_lesvo != "00").Select(s => new { cod_leshos = s.cod_leshoz, prinad = s.Prinad }).ToList();
                        allLesvoFilter.AddRange(allLesvoSrc.Where(leshoz => lesvoInThisAloList.Any(cp => leshoz.cod_leshoz == cp.cod_leshos && leshoz.Prinad == cp.prinad)));
                        // Distinct removes records added twice by the two steps above, and the
                        // result is sorted by NameLeshoz.
                        allLesvoFilter = allLesvoFilter.Distinct().OrderBy(ob => ob.NameLeshoz).ToList();
                    }

                    // The result is a lazy Distinct sequence, not a List. Without the ALO filter,
                    // the parent-then-children order is kept.
                    return allLesvoFilter.Distinct();
                }
                else if (par == "Lestvo")
                {
                    // For "Lestvo", values[1] is the selected top-level record and values[2] an
                    // optional ALO Guid. With no selection (null or UnsetValue) the branch ends
                    // and the method returns null at its end.
                    List<Leshoz> allLestvo = values[0] as List<Leshoz>;
                    if (allLestvo == null || !allLestvo.Any())
                    {
                        return new List<Leshoz>();
                    }

                    Guid filterAloId = Guid.Empty;
                    if (values[2] is Guid)
                    {
                        filterAloId = (Guid)values[2];
                    }

                    if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                    {
                        Leshoz lesva = values[1] as Leshoz;

                        if (lesva == null)
                        {
                            return null;
                        }

                        var cod = lesva.cod_leshoz;
                        // Sub-records are those not coded "00" that share the selection's
                        // cod_leshoz, Prinad and Year.
                        var allLestvoByLesvo = allLestvo.Where(q => (q.cod_lesvo != "00" && q.cod_leshoz == cod && q.Prinad == lesva.Prinad && q.Year == lesva.Year)).ToList();
                        // The ALO filter keeps records of that ALO plus those with no AloId.
                        if (filterAloId != Guid.Empty)
                        {
                            allLestvoByLesvo = allLestvoByLesvo.Where(w => w.AloId == filterAloId || w.AloId == null).ToList();
                        }

                        return allLestvoByLesvo;
                    }
                }
                else if (par == "Prinad")
                {
                    // values[1] is the selected record, values[2] the full Prinad list, values[3]
                    // an optional second Leshoz and values[4] an optional decimal code. Without a
                    // selection, the whole list is returned unfiltered.
                    if (values[1] != null)
                    {
                        Leshoz lesva = values[1] as Leshoz;
                        if (lesva == null)
                        {
                            return null;
                        }
                        Leshoz lesvo = values[3] as Leshoz;
                        // The code comes from values[3] when it is a Leshoz, otherwise from
                        // values[1], and a nonzero values[4] overrides both. With Prinad 2 on the
                        // record, values[4] of 0 keeps 2 and values[4] of 5 gives 5. A non-decimal
                        // values[4] throws on the cast and yields null.
                        decimal priCod = lesvo != null ? lesvo.Prinad : lesva.Prinad;
                        if (values[4] != null && (decimal)values[4] != decimal.Zero)
                        {
                            priCod = (decimal)values[4];
                        }

                        List<Prinad> allPrinad = values[2] as List<Prinad>;
                        if (allPrinad != null)
                        {
                            // Only entries whose pri_kpri equals the code remain, so the stable
                            // OrderBy on that same key keeps them in list order.
                            var prinadByLesvo = allPrinad.Where(x => x.pri_kpri == priCod).OrderBy(q => q.pri_kpri);
                            return prinadByLesvo;
                        }
                        return null;
                    }
                    else
                    {
                        return values[2];
                    }
                }
                else if (par == "Zona")
                {
                    // For "Zona", values[1] is a Leshoz id whose text must parse as a Guid, and
                    // values[2] is the Zona list. An unparsable or empty id returns that list
                    // unfiltered.
                    List<Leshoz> lestvo = values[0] as List<Leshoz>;
                    if (lestvo == null || !lestvo.Any())
                    {
                        return new List<Leshoz>();
                    }
                    if (values[1] != null)
                    {
                        Guid.TryParse(System.Convert.ToString(values[1]), out var leshozId);
                        Guid emptyId = Guid.Empty;
                        if (!emptyId.Equals(leshozId))
                        {
                            // A record found by id narrows the zones to those with its zon_kod. A
                            // record with no zon_kod returns values[2] cast as a list, which is
                            // null if it is not a List of Zona. An id with no matching record
                            // returns null.
                            Leshoz leshoz = lestvo.FirstOrDefault(q => q.LeshozId == leshozId);
                            if (leshoz != null)
                            {
                                decimal? priCod = leshoz.zon_kod;
                                List<Zona> zonaList = values[2] as List<Zona>;
                                if (priCod != null && zonaList != null)
                                {
                                    var files = zonaList.Where(q => q.zon_kod == priCod).OrderBy(q => q.zon_kod).ToList();
                                    return files;
                                }
                                else
                                {
                                    return zonaList;
                                }
                            }

                            return null;
                        }
                        else
                        {
                            return values[2];
                        }
                    }
                    else
                    {
                        return values[2];
                    }
                }
            }
            catch
            {
                // Any exception in the branches, such as an invalid cast or a values array shorter
                // than the branch reads, becomes null.
                return null;
            }

            // Reached by an unknown parameter, or by "Lestvo" without a selection.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
