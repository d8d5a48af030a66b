/*
 * Checks one fire-dynamics record, a Dinamika, against its own fields and against the records
 * before and after it in date order, choosing the checks by the binding group's Name. The group's
 * first item must be a List<object> with a Fires at index 0 and the Dinamika being edited at index
 * 1. For "BgSqrForest" every failed check adds its message to one combined result. For "BgUnCover"
 * and "BgNoForest" the first failed neighbour check is returned at once. A missing nullable value
 * counts as 0, and any exception inside the checks makes the rule pass.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Validation
{
	public class SumSquareValidation : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			// This cast sits outside the try, so a value that is not a BindingGroup throws out of
			// Validate. A null value passes the cast and is then treated as valid.
			var bindingGroup = (BindingGroup)value;

			try
			{
				if (bindingGroup != null && bindingGroup.Items.Count > 0)
				{
					// If the first item is not a List<object>, no check runs and the result is
					// valid.
					var childrenItems = bindingGroup.Items[0] as List<object>;
					if (childrenItems != null)
					{
						// If index 1 is missing or is not a Dinamika, the throw lands in the catch
						// and the rule passes. Each HasValue ternary maps null to 0.
						var plpokExp = (childrenItems[1] as Dinamika).PlpokExpl.HasValue ? (childrenItems[1] as Dinamika).PlpokExpl.Value : 0;
						var plpokZas = (childrenItems[1] as Dinamika).PlpokZas.HasValue ? (childrenItems[1] as Dinamika).PlpokZas.Value : 0;
						var plpokRez = (childrenItems[1] as Dinamika).PlpokRez.HasValue ? (childrenItems[1] as Dinamika).PlpokRez.Value : 0;

						var nPles = (childrenItems[1] as Dinamika).nPles.HasValue ? (childrenItems[1] as Dinamika).nPles.Value : 0;
						var nPverh = (childrenItems[1] as Dinamika).nPverh.HasValue ? (childrenItems[1] as Dinamika).nPverh.Value : 0;
						var nPpodz = (childrenItems[1] as Dinamika).nPpodz.HasValue ? (childrenItems[1] as Dinamika).nPpodz.Value : 0;
						var nPneles = (childrenItems[1] as Dinamika).nPneles.HasValue ? (childrenItems[1] as Dinamika).nPneles.Value : 0;
						var nPneles2008 = (childrenItems[1] as Dinamika).nPneles2008.HasValue ? (childrenItems[1] as Dinamika).nPneles2008.Value : 0;

						var bindingGroupName = bindingGroup.Name;
						var message = "";

						// Example: plpokExp 10 + plpokRez 5 + plpokZas 3 = 18 against nPles 20
						// gives a mismatch, so the message is added.
						if (bindingGroupName == "BgSqrForest")
							if (nPles >= 0)
								if (plpokExp + plpokRez + plpokZas != nPles)
								{
									// Messages are joined with a blank line between them. The
									// first message goes in without a leading separator.
									if (!string.IsNullOrEmpty(message))
										message += "\n\nСумма покрытых площадей защитных, эксплуатационных и резервных лесов должна быть равна покрытой площади.";
									else
										message += "Сумма покрытых площадей защитных, эксплуатационных и резервных лесов должна быть равна покрытой площади.";
								}
					

						if (bindingGroupName == "BgSqrForest" || bindingGroupName == "BgUnCover" || bindingGroupName == "BgNoForest")
							if (childrenItems[0] != null)
							{
								// The neighbours are ordered by tDateTime ascending. The record
								// being edited is then found in this list with IndexOf.
								var dinamikas = (childrenItems[0] as Fires).Dinamika.OrderBy(q => q.tDateTime).ToList();
								if (childrenItems[1] != null)
								{
									// IndexOf gives -1 when the record is not in the list. The
									// "previous" block is then skipped, and the "next" block
									// compares against element 0.
									var indexOfCurrenDinamika = dinamikas.IndexOf(childrenItems[1] as Dinamika);
									string singularOrPluralCaption = null;
									string diffenceCaption = "";
									string nextOrPrevCaption = "следующей";

									if (bindingGroupName == "BgSqrForest")
										singularOrPluralCaption = "'Пл. покр. га'";
									if (bindingGroupName == "BgUnCover")
										singularOrPluralCaption = "'Пл. непокр. га'";
									if (bindingGroupName == "BgNoForest")
										singularOrPluralCaption = "'Пл. нелес. га'";

									// A previous record exists only when the index is above 0. The
									// current value must not be smaller than the previous one.
									if (indexOfCurrenDinamika > 0)
									{
										var prevDinamikaValue = (decimal)0;

										diffenceCaption = "меньше";
										nextOrPrevCaption = "предыдущей";
										var mess = "Площадь пройденная огнем, указанная в поле " + singularOrPluralCaption + " не должна быть " + diffenceCaption + ", чем площадь, указанная в " + nextOrPrevCaption + " динамике";

										// For "BgSqrForest" a failure is appended, so the other
										// checks still run.
										if (bindingGroupName == "BgSqrForest")
										{
											prevDinamikaValue = dinamikas.ElementAt(indexOfCurrenDinamika - 1).nPles.HasValue ? dinamikas.ElementAt(indexOfCurrenDinamika - 1).nPles.Value : 0;
											if (nPles < prevDinamikaValue)
											{
												if (!string.IsNullOrEmpty(message))
													message += "\n\n" + mess;
												else
													message += mess;
											}
										}

										if (bindingGroupName == "BgUnCover")
										{
											// For "BgUnCover" the comparison uses nPneles, and a
											// failure returns at once.
											prevDinamikaValue = dinamikas.ElementAt(indexOfCurrenDinamika - 1).nPneles.HasValue ? dinamikas.ElementAt(indexOfCurrenDinamika - 1).nPneles.Value : 0;
											if (nPneles < prevDinamikaValue)
												return new ValidationResult(false, mess);
										}

										if (bindingGroupName == "BgNoForest")
										{
											// For "BgNoForest" the comparison uses nPneles2008.
											prevDinamikaValue = dinamikas.ElementAt(indexOfCurrenDinamika - 1).nPneles2008.HasValue ? dinamikas.ElementAt(indexOfCurrenDinamika - 1).nPneles2008.Value : 0;
											if (nPneles2008 < prevDinamikaValue)
												return new ValidationResult(false, mess);
										}
									}

									// A next record exists unless the index is the last one.
									// Example: with 3 records, index 2 skips this block. The
									// current value must not exceed the next one.
									if (indexOfCurrenDinamika != dinamikas.Count() - 1)
									{
										diffenceCaption = "больше";
										nextOrPrevCaption = "следующей";

										var mess = "Площадь пройденная огнем, указанная в поле " + singularOrPluralCaption + " не должна быть " + diffenceCaption + ", чем площадь, указанная в " + nextOrPrevCaption + " динамике";

										// Despite its name, this variable holds the next record's
										// value here.
										var prevDinamikaValue = (decimal)0;

										if (bindingGroupName == "BgSqrForest")
										{
											prevDinamikaValue = dinamikas.ElementAt(indexOfCurrenDinamika + 1).nPles.HasValue ? dinamikas.ElementAt(indexOfCurrenDinamika + 1).nPles.Value : 0;
											if (nPles > prevDinamikaValue)
											{
												if (!string.IsNullOrEmpty(message))
													message += "\n\n" + mess;
												else
													message += mess;
											}
										}

										if (bindingGroupName == "BgUnCover")
										{
											// GetValueOrDefault also maps null to 0, the same as
											// the HasValue ternaries above.
											prevDinamikaValue = dinamikas.ElementAt(indexOfCurrenDinamika + 1).nPneles.GetValueOrDefault();
											if (nPneles > prevDinamikaValue)
												return new ValidationResult(false, mess);
										}

										if (bindingGroupName == "BgNoForest")
										{
											prevDinamikaValue = dinamikas.ElementAt(indexOfCurrenDinamika + 1).nPneles2008.GetValueOrDefault();
											if (nPneles2008 > prevDinamikaValue)
												return new ValidationResult(false, mess);
										}
									}
								}
							}

						// For "BgSqrForest", nPverh must not exceed nPles.
						if (bindingGroupName == "BgSqrForest")
							if (nPverh > nPles)
							{
								if (!string.IsNullOrEmpty(message))
									message += "\n\nПлощадь 'верховая' не должна превышать площадь покрытую лесом.";
								else
									message += "Площадь 'верховая' не должна превышать площадь покрытую лесом.";
							}

						// nPpodz must not exceed nPles either.
						if (bindingGroupName == "BgSqrForest")
							if (nPpodz > nPles)
							{
								if (!string.IsNullOrEmpty(message))
									message += "\n\nПлощадь 'почвенная' не должна превышать площадь покрытую лесом.";
								else
									message += "Площадь 'почвенная' не должна превышать площадь покрытую лесом.";
							}

						// All collected messages are returned together as one failed result.
						if (!string.IsNullOrEmpty(message))
							return new ValidationResult(false, message);
					}
				}
			}
			catch
			{
				// Any exception, such as a failed cast or a bad index, makes the rule pass.
				return ValidationResult.ValidResult;
			}

			return ValidationResult.ValidResult;
		}
	}
}
