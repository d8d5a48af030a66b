/*
 * Re-validates one fire dynamic after one of its fields is edited, along with the checks that span
 * neighbouring dynamics in the same fire. Findings are kept in wrongDynamics, which groups error
 * entries by dynamic id and then by field name, with each entry keyed by CardTypeErrorEnum.
 * AddErrorInCollection and DeleteErrorFromCollection set or clear one entry for a given dynamic
 * id, field name and error kind, so each rule below either raises its error or clears it.
 * Property-change notifications for "WrongDynamics" are raised as entries change and again at the
 * end. Any exception is turned into a user-facing ErrorMessage instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Calculation;
using Priravo.Client;
using Priravo.Common;
using Priravo.Common.ViewModel;



using Data.Linking.Model.Old;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;

using Torsalin.Common.Enums;
using Torsalin.Common.Extensions;
using Torsalin.Common.Helpers;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;

using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;


using Match = System.Text.RegularExpressions.Match;

namespace Priravo.Controls.FireControls
{
	/// <summary>
	///     Interaction logic for FireCard.xaml
	/// </summary>
	public partial class FireCard : IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
	{
		/// <summary>
		/// Runs every rule that depends on fieldName against currentDynamic and the other dynamics
		/// of srcFire. The flags declared first collect whether any rule touched the error
		/// collection, and the final block uses them to choose between a plain notification and
		/// removing this field's entry.
		/// </summary>
		private void CheckDynamicFields(string fieldName, Dinamika currentDynamic)
		{
			// A null field name ends the check at once, before any error entries are read or
			// changed.
			if (fieldName == null) 
				return;
			try
			{
				// Holds the edited field's value on currentDynamic once the neighbour comparison
				// has read it. Later blocks reuse it and read the property again only while it is
				// still zero.
				decimal previewSquare = 0m;
				var needWrongDynamicNotification = false;
				var needDeleteWrongDynamicNotification = false;
				var wasDeletedWrongDynamicNotification = false;
				// Entries in wrongDynamics are matched by the dynamic id's string form, so any
				// lookup must use id.ToString().
				var wrongDynamicByUser =
					wrongDynamics.FirstOrDefault(
						dny => dny.Item1 == currentDynamic.id.ToString());
				if (wrongDynamicByUser != null)
				{
					// Removes the whole entry for this field if it carries a UserWrong flag, so
					// editing the field drops that flag before the field is checked again.
					var tuple =
						wrongDynamicByUser.Item2.FirstOrDefault(
							doz =>
							doz.Item1 == fieldName &&
							doz.Item2.ContainsKey(CardTypeErrorEnum.UserWrong));
					if (tuple != null)
					{
						// IndexOf confirms the entry is still in the list before RemoveAt uses its
						// position.
						var removeTupleIndex = wrongDynamicByUser.Item2.IndexOf(tuple);
						if (removeTupleIndex >= 0)
						{
							wrongDynamicByUser.Item2.RemoveAt(removeTupleIndex);
						}
					}
				}
				// Sorts the fire's dynamics by time, because the state-transition and
				// area-neighbour rules compare each dynamic with the one directly before or after
				// it in time.
				var dynamics = srcFire.Dinamika.OrderBy(dyn => dyn.tDateTime).ToList();
				var stateErrorFound = false;
				// Walks consecutive pairs, looking up the earlier state's code in StatesMatrix to
				// get the allowed next codes. For states A, B, C, where B is not allowed after A,
				// the error goes on B's "kod" field and the loop stops there, so at most one
				// transition error is added per call.
				for (var index = 0; index < dynamics.Count - 1; index++)
				{
					if (!StatesMatrix[dynamics[index].Pstate.kod].Contains(dynamics[index + 1].Pstate.kod))
					{
						wasDeletedWrongDynamicNotification = true;
						AddErrorInCollection(
							dynamics[index + 1].id, "kod",
							"Неверное состояние динамики после состояния \"{0}\"".f(dynamics[index].Pstate.name),
							CardTypeErrorEnum.CurrentWrong);
						stateErrorFound = true;
						break;
					}
				}
				// Clears the transition error on every dynamic only when the whole sequence
				// passes. If any pair fails, transition errors from earlier calls on other
				// dynamics are left in place.
				if (!stateErrorFound)
				{
					foreach (var dynamic in dynamics)
					{
						DeleteErrorFromCollection(dynamic.id, "kod", CardTypeErrorEnum.CurrentWrong);
					}
				}
				// The state and date checks are separate methods. Only the date check's result
				// sets a flag, and only when the edited field is tDateTime.
				CheckStateDinamycs(currentDynamic);
				if (fieldName == "tDateTime" && CheckDateDinamycs(currentDynamic))
				{
					wasDeletedWrongDynamicNotification = true;
				}
				// For area fields, compares the edited value with the same field on the
				// neighbouring dynamics. Example: previous 10, current 8 marks the current dynamic
				// as smaller than the previous one and the previous dynamic as larger than the
				// next one.
				if (listSquareFields.Contains(fieldName) && dynamics != null && dynamics.Count > 0)
				{
					var currentIndex = dynamics.IndexOf(currentDynamic);
					// An index of zero means there is no earlier dynamic, so only the comparison
					// with the following dynamic runs.
					if (currentIndex > 0)
					{
						var previousDynamic = dynamics[currentIndex - 1];
						if (previousDynamic != null)
						{
							var previousSquare = GetPropertyValue<decimal>(previousDynamic, fieldName);
							previewSquare = GetPropertyValue<decimal>(currentDynamic, fieldName);
							if (previousSquare > previewSquare)
							{
								needWrongDynamicNotification = true;
								// listCheckedFields pairs a field name with the label used in
								// messages. If the field has no pair, an empty label is used.
								var currentPair = listCheckedFields.FirstOrDefault(doa => doa.Item1.Equals(fieldName));
								AddErrorInCollection(
									currentDynamic.id, fieldName,
									string.Format("Площадь {0} меньше, чем в предыдущей динамике.", currentPair == null ? string.Empty : currentPair.Item2),
									CardTypeErrorEnum.CurrentSquareWrong);
								AddErrorInCollection(
									previousDynamic.id, fieldName,
									string.Format("Площадь {0} больше, чем в следующей динамике.", currentPair == null ? string.Empty : currentPair.Item2),
									CardTypeErrorEnum.NextSquareWrong);
							}
							else
							{
								// When the order is restored, the flag on the previous dynamic is
								// cleared through DeleteFromWrongCollection as well as through
								// DeleteErrorFromCollection.
								DeleteFromWrongCollection.Invoke(previousDynamic.id, fieldName, CardTypeErrorEnum.NextSquareWrong);
								DeleteErrorFromCollection(previousDynamic.id, fieldName, CardTypeErrorEnum.CurrentSquareWrong);
							}
						}
					}
					if (currentIndex < dynamics.Count - 1)
					{
						var nextDynamic = dynamics[currentIndex + 1];
						if (nextDynamic != null)
						{
							var nextSquare = GetPropertyValue<decimal>(nextDynamic, fieldName);
							// Reads the current value only if the previous-dynamic branch did not
							// load it. A real value of zero is simply read again.
							previewSquare = previewSquare == 0m ? GetPropertyValue<decimal>(currentDynamic, fieldName) : previewSquare;
							// Example: current 12, next 9 flags the current dynamic as larger than
							// the next one and the next dynamic as smaller than its predecessor.
							if (previewSquare > nextSquare)
							{
								needDeleteWrongDynamicNotification = true;
								var currentPair = listCheckedFields.FirstOrDefault(dob => dob.Item1.Equals(fieldName));
								AddErrorInCollection(
									currentDynamic.id, fieldName,
									string.Format("Площадь {0} больше, чем в следующей динамике.", currentPair == null ? string.Empty : currentPair.Item2),
									CardTypeErrorEnum.CurrentSquareWrong);
								AddErrorInCollection(
									nextDynamic.id, fieldName,
									string.Format("Площадь {0} меньше, чем в предыдущей динамике.", currentPair == null ? string.Empty : currentPair.Item2),
									CardTypeErrorEnum.PreviewSquareWrong);
							}
							else
							{
								DeleteFromWrongCollection.Invoke(nextDynamic.id, fieldName, CardTypeErrorEnum.PreviewSquareWrong);
								DeleteErrorFromCollection(nextDynamic.id, fieldName, CardTypeErrorEnum.CurrentSquareWrong);
							}
						}
					}
				}
				// Runs on every call, whatever the edited field: covered forest area must be at
				// least crown plus ground area. Example: 100 against 60 + 50 = 110 records an
				// error under the "squareLes" key.
				var forestSquare = GetPropertyValue<decimal>(currentDynamic, "nPles");
				var crownSquare = GetPropertyValue<decimal>(currentDynamic, "nPverh");
				var groundSquare = GetPropertyValue<decimal>(currentDynamic, "nPpodz");
				if (forestSquare < crownSquare + groundSquare)
				{
					wasDeletedWrongDynamicNotification = true;
					var message = "Площадь покрытая лесом >= Площадь верховая + Площадь почвенная";
					AddErrorInCollection(currentDynamic.id, "squareLes", message, CardTypeErrorEnum.CurrentWrong);
				}
				else
				{
					DeleteErrorFromCollection(currentDynamic.id, "squareLes", CardTypeErrorEnum.CurrentWrong);
				}
				// Checks whichever of crown or ground area was edited against the covered area.
				// previewSquare here equals the edited field's current value, either from the
				// neighbour check or from a fresh read.
				if (fieldName.Equals("nPverh") || fieldName.Equals("nPpodz"))
				{
					var coveredSquare = GetPropertyValue<decimal>(currentDynamic, "nPles");
					previewSquare = previewSquare == 0m ? GetPropertyValue<decimal>(currentDynamic, fieldName) : previewSquare;
					if (fieldName.Equals("nPverh"))
					{
						if (previewSquare > coveredSquare)
						{
							wasDeletedWrongDynamicNotification = true;
							var message = "Площадь \"Верховая\" превышает площадь \"Покрытая\".";
							AddErrorInCollection(currentDynamic.id, fieldName, message, CardTypeErrorEnum.CurrentWrong);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, fieldName, CardTypeErrorEnum.CurrentWrong);
						}
					}
					else if (fieldName.Equals("nPpodz"))
					{
						if (previewSquare > coveredSquare)
						{
							wasDeletedWrongDynamicNotification = true;
							var message = "Площадь \"Почвенная\" превышает площадь \"Покрытая\".";
							AddErrorInCollection(currentDynamic.id, fieldName, message, CardTypeErrorEnum.CurrentWrong);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, fieldName, CardTypeErrorEnum.CurrentWrong);
						}
					}
				}
				else if (fieldName.Equals("PlpokZas") || fieldName.Equals("PlpokExpl") || fieldName.Equals("PlpokRez"))
				{
					var coveredSquare = GetPropertyValue<decimal>(currentDynamic, "nPles");
					var crownValue = GetPropertyValue<decimal>(currentDynamic, "nPverh");
					var groundValue = GetPropertyValue<decimal>(currentDynamic, "nPpodz");
					var currentWrongDynamic =
						wrongDynamics.FirstOrDefault(doc => doc.Item1 == currentDynamic.id.ToString());
					// When both values fit, this removes only the CurrentWrong flag from the crown
					// and ground entries. The reverse loop then drops any entry whose dictionary
					// has become empty.
					if (coveredSquare >= crownValue && coveredSquare >= groundValue)
					{
						if (currentWrongDynamic != null)
						{
							var errors = currentWrongDynamic.Item2
								.Where(err => err.Item1 == "nPverh" || err.Item1 == "nPpodz").ToList();
							for (var index = errors.Count - 1; index >= 0; index--)
							{
								errors[index].Item2.Remove(CardTypeErrorEnum.CurrentWrong);
								if (errors[index].Item2.Count == 0)
								{
									currentWrongDynamic.Item2.Remove(errors[index]);
								}
							}
							NotifyPropertyChanged("WrongDynamics");
						}
					}
					else
					{
						if (currentWrongDynamic != null)
						{
							currentWrongDynamic.Item2
								.Where(err => err.Item1 == "nPverh" || err.Item1 == "nPpodz").ToList().Clear();
						}
						if (crownValue > coveredSquare)
						{
							AddErrorInCollection(currentDynamic.id, "nPverh", "Площадь \"Верховая\" превышает площадь \"Покрытая\".", CardTypeErrorEnum.CurrentWrong);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, "nPverh", CardTypeErrorEnum.CurrentWrong);
						}
						if (groundValue > coveredSquare)
						{
							AddErrorInCollection(currentDynamic.id, "nPpodz", "Площадь \"Почвенная\" превышает площадь \"Покрытая\".", CardTypeErrorEnum.CurrentWrong);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, "nPpodz", CardTypeErrorEnum.CurrentWrong);
						}
						NotifyPropertyChanged("WrongDynamics");
					}
				}
				else if (fieldName.Equals("nPverh_ar") || fieldName.Equals("nPpodz_ar"))
				{
					var coveredSquareAr = GetPropertyValue<decimal>(currentDynamic, "nPles_ar");
					previewSquare = previewSquare == 0m ? GetPropertyValue<decimal>(currentDynamic, fieldName) : previewSquare;
					if (fieldName.Equals("nPverh_ar"))
					{
						if (previewSquare > coveredSquareAr)
						{
							wasDeletedWrongDynamicNotification = true;
							var message = "Площадь \"Верховая\" на арендуемых участках превышает площадь \"Покрытая\" на арендуемых участках.";
							AddErrorInCollection(currentDynamic.id, fieldName, message, CardTypeErrorEnum.CurrentSquareWrongAr);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, fieldName, CardTypeErrorEnum.CurrentSquareWrongAr);
						}
					}
					else if (fieldName.Equals("nPpodz_ar"))
					{
						if (previewSquare > coveredSquareAr)
						{
							wasDeletedWrongDynamicNotification = true;
							var message = "Площадь \"Почвенная\" на арендуемых участках превышает площадь \"Покрытая\" на арендуемых участках.";
							AddErrorInCollection(currentDynamic.id, fieldName, message, CardTypeErrorEnum.CurrentSquareWrongAr);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, fieldName, CardTypeErrorEnum.CurrentSquareWrongAr);
						}
					}
				}
				else if (fieldName.Equals("nPles_ar"))
				{
					var coveredSquareAr = GetPropertyValue<decimal>(currentDynamic, "nPles_ar");
					var crownValueAr = GetPropertyValue<decimal>(currentDynamic, "nPverh_ar");
					var groundValueAr = GetPropertyValue<decimal>(currentDynamic, "nPpodz_ar");
					var currentWrongDynamic =
						wrongDynamics.FirstOrDefault(dod => dod.Item1 == currentDynamic.id.ToString());
					if (coveredSquareAr >= crownValueAr && coveredSquareAr >= groundValueAr)
					{
						if (currentWrongDynamic != null)
						{
							var errors = currentWrongDynamic.Item2
								.Where(err => err.Item1 == "nPverh_ar" || err.Item1 == "nPpodz_ar").ToList();
							for (var index = errors.Count - 1; index >= 0; index--)
							{
								errors[index].Item2.Remove(CardTypeErrorEnum.CurrentSquareWrongAr);
								if (errors[index].Item2.Count == 0)
								{
									currentWrongDynamic.Item2.Remove(errors[index]);
								}
							}
							NotifyPropertyChanged("WrongDynamics");
						}
					}
					else
					{
						if (currentWrongDynamic != null)
						{
							currentWrongDynamic.Item2
								.Where(err => err.Item1 == "nPverh_ar" || err.Item1 == "nPpodz_ar").ToList().Clear();
						}
						if (crownValueAr > coveredSquareAr)
						{
							AddErrorInCollection(currentDynamic.id, "nPverh_ar", "Площадь \"Верховая\" на арендуемых участках превышает площадь \"Покрытая\" на арендуемых участках.", CardTypeErrorEnum.CurrentSquareWrongAr);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, "nPverh_ar", CardTypeErrorEnum.CurrentSquareWrongAr);
						}
						if (groundValueAr > coveredSquareAr)
						{
							AddErrorInCollection(currentDynamic.id, "nPpodz_ar", "Площадь \"Почвенная\" на арендуемых участках превышает площадь \"Покрытая\" на арендуемых участках.", CardTypeErrorEnum.CurrentSquareWrongAr);
						}
						else
						{
							DeleteErrorFromCollection(currentDynamic.id, "nPpodz_ar", CardTypeErrorEnum.CurrentSquareWrongAr);
						}
						NotifyPropertyChanged("WrongDynamics");
					}
				}
				// Sum checks run only for fields in listSquareSumFields. A true result from
				// CheckSumSquaries only sets the notification flag.
				if (listSquareSumFields.Contains(fieldName) && CheckSumSquaries(currentDynamic))
				{
					wasDeletedWrongDynamicNotification = true;
				}
				// Active burning area is checked on every call. It may not exceed covered plus
				// both non-forest areas. Example: 40 + 10 + 5 = 55, so 60 is an error. When the
				// total is zero, this limit is skipped.
				var activeBurningArea = GetPropertyValue<decimal>(currentDynamic, "ActiveBurningArea");
				var nPles = GetPropertyValue<decimal>(currentDynamic, "nPles");
				var nPneles2008 = GetPropertyValue<decimal>(currentDynamic, "nPneles2008");
				var nPneles = GetPropertyValue<decimal>(currentDynamic, "nPneles");
				var totalArea = nPles + nPneles2008 + nPneles;
				var activeBurningErrorFound = false;
				if (totalArea > 0m && activeBurningArea > totalArea)
				{
					needDeleteWrongDynamicNotification = true;
					activeBurningErrorFound = true;
					AddErrorInCollection(
						currentDynamic.id, "ActiveBurningArea",
						"Площадь активного горения не должна быть больше общей площади.",
						CardTypeErrorEnum.CurrentSquareWrong);
				}
				// The second rule writes to the same "ActiveBurningArea" key.
				// activeBurningErrorFound ensures the error is cleared only when neither rule
				// fails.
				if (GetPropertyValue<decimal>(currentDynamic, "kod") == 7m && activeBurningArea != 0m)
				{
					needDeleteWrongDynamicNotification = true;
					activeBurningErrorFound = true;
					AddErrorInCollection(
						currentDynamic.id, "ActiveBurningArea",
						"Площадь активного горения должна равняться 0 у ликвидированного пожара.",
						CardTypeErrorEnum.CurrentSquareWrong);
				}
				if (!activeBurningErrorFound)
				{
					DeleteErrorFromCollection(currentDynamic.id, "ActiveBurningArea", CardTypeErrorEnum.CurrentSquareWrong);
				}
				if (listSquareFields.Contains(fieldName))
				{
					if (fieldName.Equals("PlpokZas") || fieldName.Equals("PlpokExpl")
					                                || fieldName.Equals("PlpokRez")
					                                || fieldName.Equals("nPles_ar"))
					{
						decimal PlpokZas = GetPropertyValue<decimal>(currentDynamic, "PlpokZas");
						decimal PlpokExpl = GetPropertyValue<decimal>(currentDynamic, "PlpokExpl");
						decimal PlpokRez = GetPropertyValue<decimal>(currentDynamic, "PlpokRez");
						// The leased covered area may not exceed the sum of the three Plpok areas.
						// Example: Plpok values 20, 5 and 5 give 30, so a leased value of 35
						// records an error on "nPles_ar".
						if (GetPropertyValue<decimal>(currentDynamic, "nPles_ar") > PlpokZas + PlpokExpl + PlpokRez)
						{
							needDeleteWrongDynamicNotification = true;
							var currentPair =
								listCheckedFields.FirstOrDefault(doj => doj.Item1.Equals("nPles_ar"));
							AddErrorInCollection(
								currentDynamic.id, "nPles_ar",
								string.Format("Площадь {0} превышает площадь \"Покрытая\".", currentPair == null ? string.Empty : currentPair.Item2),
								CardTypeErrorEnum.CurrentSquareWrong);
						}
						else
						{
							DeleteErrorFromCollection(
								currentDynamic.id, "nPles_ar", CardTypeErrorEnum.CurrentSquareWrong);
						}
					}
					else
					{
						// For other area fields, each leased field is checked against its plain
						// counterpart. The error is always stored on the leased field name,
						// whichever of the pair was edited.
						if (fieldName.EndsWith("ar"))
						{
							var fieldValue = GetPropertyValue<decimal>(currentDynamic, fieldName);
							// Drops the last three characters to get the plain field name, for
							// example "nPverh_ar" becomes "nPverh".
							var fieldNameWithoutAr = fieldName.Substring(0, fieldName.Length - 3);
							var fieldFactValue = GetPropertyValue<decimal>(currentDynamic, fieldNameWithoutAr);
							if (fieldValue > fieldFactValue)
							{
								needDeleteWrongDynamicNotification = true;
								var currentPair = listCheckedFields.FirstOrDefault(doe => doe.Item1.Equals(fieldName));
								var factPair = listCheckedFields.FirstOrDefault(doj => doj.Item1.Equals(fieldNameWithoutAr));
								AddErrorInCollection(
									currentDynamic.id, fieldName,
									string.Format(
										"Площадь {0} превышает площадь {1}", currentPair == null ? string.Empty : currentPair.Item2, factPair == null ? string.Empty : factPair.Item2),
									CardTypeErrorEnum.CurrentSquareWrong);
							}
							else
							{
								DeleteErrorFromCollection(
									currentDynamic.id, fieldName, CardTypeErrorEnum.CurrentSquareWrong);
							}
						}
						else
						{
							var fieldFactValue = GetPropertyValue<decimal>(currentDynamic, fieldName);
							// Appends "_ar" to reach the leased counterpart, for example "nPverh"
							// becomes "nPverh_ar".
							var fieldNameArend = fieldName + "_ar";
							var fieldValue = GetPropertyValue<decimal>(currentDynamic, fieldNameArend);
							if (fieldFactValue < fieldValue)
							{
								needDeleteWrongDynamicNotification = true;
								var currentPair = listCheckedFields.FirstOrDefault(dof => dof.Item1.Equals(fieldName));
								var factPair = listCheckedFields.FirstOrDefault(dok => dok.Item1.Equals(fieldNameArend));
								AddErrorInCollection(
									currentDynamic.id, fieldNameArend,
									string.Format(
										"Площадь {0} превышает площадь {1}", factPair == null ? string.Empty : factPair.Item2, currentPair == null ? string.Empty : currentPair.Item2),
									CardTypeErrorEnum.CurrentSquareWrong);
							}
							else
							{
								DeleteErrorFromCollection(
									currentDynamic.id, fieldNameArend, CardTypeErrorEnum.CurrentSquareWrong);
							}
						}
					}
				}
				// The border-length rule runs when the state, the border length or a Plpok area
				// changes. States 5 and 7 require a zero border.
				if (fieldName.Equals("kod") || fieldName.Equals("FireBorderLength") || fieldName.Equals("PlpokZas")
				    || fieldName.Equals("PlpokExpl") || fieldName.Equals("PlpokRez"))
				{
					var kod = GetPropertyValue<decimal>(currentDynamic, "kod");
					var FireBorderLength = GetPropertyValue<decimal>(currentDynamic, "FireBorderLength");

					// Any positive border length in state 5 or 7 is an error.
					if ((kod == 5m || kod == 7m) && FireBorderLength > 0)
					{
						needDeleteWrongDynamicNotification = true;
						AddErrorInCollection(
							currentDynamic.id, "FireBorderLength",
							"Значение поля \"Кромка\" должно быть нулевым для состояния локализации или ликвидации лесного пожара.",
							CardTypeErrorEnum.CurrentWrong);
					}
					else if ((kod != 5m && kod != 7m) && FireBorderLength == 0)
					{
						// A zero border in any other state is an error only for a fire that
						// IsBigFireBySquare reports as big, and only from the first dynamic
						// GetFirstDinamikaForBigFire returns onward. For a big fire with an
						// earlier date, no error is added and no existing one is removed.
						if (IsBigFireBySquare())
						{
							if (GetFirstDinamikaForBigFire() != null && currentDynamic.tDateTime >= GetFirstDinamikaForBigFire().tDateTime)
							{
								needDeleteWrongDynamicNotification = true;
								AddErrorInCollection(
									currentDynamic.id, "FireBorderLength",
									"Значение поля \"Кромка\" не должно быть нулевым для крупного лесного пожара.",
									CardTypeErrorEnum.CurrentWrong);
							}
						}
						else
						{
							DeleteErrorFromCollection(
								currentDynamic.id, "FireBorderLength", CardTypeErrorEnum.CurrentWrong);
						}
					}
					else
					{
						DeleteErrorFromCollection(
							currentDynamic.id, "FireBorderLength", CardTypeErrorEnum.CurrentWrong);
					}
				}
				// The error key combines "Exported", the people type id and the formation id, so
				// each people row has its own entry. A null count counts as zero, so a null worked
				// count with a positive exported count is an error.
				if (fieldName.Equals("Exported") && currentDynamic.PeopleWork != null)
				{
					foreach (var peopleWorkElement in currentDynamic.PeopleWork)
					{
						var exported = peopleWorkElement.Exported ?? 0;
						var working = peopleWorkElement.Working ?? 0;
						if (exported > working)
						{
							needDeleteWrongDynamicNotification = true;
							AddErrorInCollection(
								currentDynamic.id,
								"Exported" + peopleWorkElement.PeopleTypeId + peopleWorkElement.FireFightingFormationId,
								"Значение поля \"Вывезено\" должно быть меньше, либо равно значению поля \"Работает\" в разделе \"Люди\"",
								CardTypeErrorEnum.CurrentWrong);
						}
						else if (peopleWorkElement.PeopleTypeId != Guid.Empty)
						{
							// A row whose people type id is Guid.Empty never has its error cleared
							// here.
							DeleteErrorFromCollection(
								currentDynamic.id,
								"Exported" + peopleWorkElement.PeopleTypeId + peopleWorkElement.FireFightingFormationId,
								CardTypeErrorEnum.CurrentWrong);
						}
					}
				}
				// Re-checks the same people rule on every other dynamic dated at or before the
				// current one. This does not depend on the edited field, so errors on earlier
				// dynamics are refreshed after any change.
				var lastDynamics =
					dynamics.Where(
						doa =>
						doa.tDateTime <= currentDynamic.tDateTime &&
						doa.id != currentDynamic.id).ToList();

				foreach (var eDynamic in lastDynamics)
				{
					if (eDynamic.PeopleWork == null)
						continue;
					foreach (var peopleWorkElement in eDynamic.PeopleWork)
					{
						var exported = peopleWorkElement.Exported ?? 0;
						var working = peopleWorkElement.Working ?? 0;
						if (exported > working)
						{
							needDeleteWrongDynamicNotification = true;
							AddErrorInCollection(
								eDynamic.id,
								"Exported" + peopleWorkElement.PeopleTypeId + peopleWorkElement.FireFightingFormationId,
								"Значение поля \"Вывезено\" должно быть меньше, либо равно значению поля \"Работает\" в разделе \"Люди\"",
								CardTypeErrorEnum.CurrentWrong);
						}
						else if (peopleWorkElement.PeopleTypeId != Guid.Empty)
						{
							DeleteErrorFromCollection(
								eDynamic.id,
								"Exported" + peopleWorkElement.PeopleTypeId + peopleWorkElement.FireFightingFormationId,
								CardTypeErrorEnum.CurrentWrong);
						}
					}
				}

				if (currentDynamic.PeopleWork != null)
				{
					// Counts groups of people rows that share a people type and a formation id.
					// Any group with more than one row records a single duplicate error for the
					// dynamic.
					var sameTypeAmount =
						currentDynamic.PeopleWork.GroupBy(dim => new { dim.PeopleType, dim.FireFightingFormationId }).
							Select(doq => new { doq.Key, Count = doq.Count() }).Where(din => din.Count > 1).ToList().Count();
					if (sameTypeAmount > 0)
					{
						needDeleteWrongDynamicNotification = true;
						AddErrorInCollection(
							currentDynamic.id, "DuplicatePeopleType",
							"Обнаружены записи с одинаковыми типами людей.",
							CardTypeErrorEnum.CurrentWrong);
					}
					else
					{
						DeleteErrorFromCollection(
							currentDynamic.id, "DuplicatePeopleType",
							CardTypeErrorEnum.CurrentWrong);
					}
				}

				if (currentDynamic.TechnicWork != null)
				{
					// The same duplicate rule for equipment rows, grouped by technic type,
					// equipment type id and owner type id.
					var sameTypeAmount = currentDynamic.TechnicWork.GroupBy(dim => new { dim.TechnicType, dim.FireFightingEquipmentTypeId, dim.TechnicOwnerTypeId }).Select(doq => new { doq.Key, Count = doq.Count() }).Where(din => din.Count > 1).ToList().Count();
					if (sameTypeAmount > 0)
					{
						needDeleteWrongDynamicNotification = true;
						AddErrorInCollection(
							currentDynamic.id, "DuplicateTechnicType",
							"Обнаружены записи с одинаковыми типами техники.",
							CardTypeErrorEnum.CurrentWrong);
					}
					else
					{
						DeleteErrorFromCollection(
							currentDynamic.id, "DuplicateTechnicType",
							CardTypeErrorEnum.CurrentWrong);
					}
				}
				// If any rule touched the collection, a single notification is enough. Otherwise
				// the entry for the edited field is removed whatever its error kinds, and the
				// dynamic's whole group is dropped once it is empty.
				if (needWrongDynamicNotification || needDeleteWrongDynamicNotification || wasDeletedWrongDynamicNotification)
				{
					NotifyPropertyChanged("WrongDynamics");
				}
				else
				{
					var currentDinamyc =
						wrongDynamics.FirstOrDefault(doh => doh.Item1 == currentDynamic.id.ToString());
					if (currentDinamyc != null)
					{
						var currentDinamyc2 =
							currentDinamyc.Item2.FirstOrDefault(doi => doi.Item1 == fieldName);
						if (currentDinamyc2 != null)
						{
							currentDinamyc.Item2.Remove(currentDinamyc2);
							NotifyPropertyChanged("WrongDynamics");
						}
						if (currentDinamyc.Item2.Count == 0)
						{
							wrongDynamics.Remove(currentDinamyc);
							NotifyPropertyChanged("WrongDynamics");
						}
					}
				}
			}
			catch (UIException ex)
			{
				// A UIException carries a message meant for the user, so it is shown together with
				// the field name.
				ErrorMessage = string.Format("При проверке поля {0} произошла ошибка {1}", fieldName, ex.UIMessage);
			}
			catch (Exception ex)
			{
				// Any other exception shows a generic message naming the field, and the full
				// exception text is logged through the ILog returned by RC.Get.
				ErrorMessage = string.Format("Непредвиденная ошибка при проверке поля {0}. Подробности для программиста в логе.", fieldName);
				RC.Get<ILog>().Error(string.Format("Непредвиденная ошибка при проверке поля {0}: {1}", fieldName, ex), true);
			}
		}
	}
}
