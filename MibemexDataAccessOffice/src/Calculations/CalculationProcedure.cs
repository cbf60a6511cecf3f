/*
 * Represents one procedure line (code, modifiers, diagnosis codes, units, fee, RVU) built from
 * visit data, specialty data or a diagnosis row, and compares two such lines.
 * CompareWholeProcedure scores this line against another into AccuracyStats by combining
 * CompareProcedure, CompareModifier and, unless diagnoses are scored visit-wide, CompareDiagnosis.
 * CheckUpdatesNeeded returns ProcedureChanges flags naming the parts that differ from an update.
 * UpdateFromProcedure then overwrites only the flagged parts, so the two are used in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitProcedures;

namespace Mibemex.DataAccess.Office.Calculations
{
	public class CalculationProcedure
	{
		/// <summary>
		/// An Ordinal of -1 makes IsOtherService false, which zeroes the procedure scoring in
		/// CompareProcedure and in the null branch of CompareWholeProcedure.
		/// </summary>
		public readonly int Ordinal;
		public readonly bool Provider;

		public string ProcedureCode { get; set; }
		public List<string> Modifiers { get; set; }
		/// <summary>
		/// Every constructor assigns a list here; IsBlank and the comparisons read Count, so it
		/// must not be null.
		/// </summary>
		public List<string> DiagnosisCodes;

		public bool IsSingleProcedure { get; set; }
		public int Units { get; set; }
		public decimal Fee { get; set; }
		public decimal RVU{ get; set; }

		/// <summary>
		/// Modifiers, units and fee play no part: a line with no code and no diagnoses is blank
		/// even if it has modifiers.
		/// </summary>
		public bool IsBlank => string.IsNullOrEmpty(ProcedureCode) && DiagnosisCodes.Count == 0;
		public bool IsOtherService => Ordinal != -1 ;
		/// <summary>
		/// A single procedure counts as one whatever its Units, e.g. Units 3 with IsSingleProcedure
		/// true gives 1.
		/// </summary>
		public int TotalProcedures => IsSingleProcedure ? 1 : Units;
		public int TotalModifiers => Modifiers.Count;
		public int TotalDiagnoses => DiagnosisCodes.Count;

		/// <summary> Constructor used when visit tables are populated </summary>
		public CalculationProcedure (clsVisitProceduresData pData )
		{
			Provider = pData.Provider;
			Ordinal = pData.Ordinal;
			ProcedureCode = pData.Code;
			Units = pData.Units;
			IsSingleProcedure = pData.SingleProcedure;
			Modifiers = pData.lstModifiers.ToList();
			DiagnosisCodes = pData.Diagnoses.Select(o => o.DiagnosisCode).ToList();
			Fee = pData.fee;
			RVU = pData.RVU;
		}

		/// <summary> Constructor used with the specialty tables, used for creating a comparision to visit data </summary>
		public CalculationProcedure(iBaseVisitProcedure pData)
		{
			Provider = pData.Provider;
			Ordinal = pData.Ordinal;
			ProcedureCode = pData.Code;
			Units = pData.Units;
			IsSingleProcedure = pData.SingleProcedure;
			// Diagnoses start empty here, so a specialty line with an empty code is always blank.
			Modifiers = clsVisitProceduresData.GetModifiers(pData.modifier);
			DiagnosisCodes = new List<string>();
			Fee = pData.fee;
			RVU = pData.RVU;
		}

		/// <summary> Constructor used with the visit wide diagnosis comparison </summary>
		public CalculationProcedure( iBaseVisitDiagnosis dx )
		{
			Provider = dx.Provider;
			Ordinal = dx.Ordinal;
			ProcedureCode = dx.ProcedureCode;
			// A diagnosis row becomes a one-unit single procedure holding exactly one diagnosis
			// code, with no modifiers, fee or RVU.
			Units = 1;
			IsSingleProcedure = true;
			Modifiers = new List<string>();
			DiagnosisCodes = new List<string>();
			DiagnosisCodes.Add(dx.DiagnosisCode);
			Fee = 0;
			RVU = 0;
		}

		/// <summary> Used to add Query results for base patient data to visit datasets </summary>
		public CalculationProcedure(iBaseVisitProcedure pData, IEnumerable<iBaseVisitDiagnosis> dxSet)
		{
			Provider = pData.Provider;
			Ordinal = pData.Ordinal;
			ProcedureCode = pData.Code;
			Units = pData.Units;
			IsSingleProcedure = pData.SingleProcedure;
			Modifiers = clsVisitProceduresData.GetModifiers(pData.modifier);
			DiagnosisCodes = dxSet.Select(o => o.DiagnosisCode).ToList();	
			Fee = pData.fee;
			RVU = pData.RVU;
		}

		/// <summary>
		/// Code and diagnosis list are empty, so the result is always IsBlank whatever fee, units
		/// or ordinal are passed.
		/// </summary>
		public CalculationProcedure(bool provider, int ordinal, decimal fee, decimal rvu, int units, bool SingleProcedure)
		{
			Provider = provider;
			Ordinal = ordinal;
			ProcedureCode = string.Empty;
			Units = units;
			IsSingleProcedure = SingleProcedure;
			Modifiers = new List<string>();
			DiagnosisCodes = new List<string>();
			Fee = fee;
			RVU = rvu;
		}

		public AccuracyStats CompareWholeProcedure(CalculationProcedure other, bool VisitWideDiagnosis)
		{
			// With nothing to compare against, everything this line holds counts as missed; the
			// procedure total is zero for blank lines or an Ordinal of -1.
			if (other == null)
			{
				return new AccuracyStats
				{
					ProcedureTotal = IsBlank || !IsOtherService ? 0 : TotalProcedures,
					ProcedureAccurate = 0,
					ModTotal = TotalModifiers,
					ModAccurate = 0,
					DxTotal = TotalDiagnoses,
					DxAccurate = 0
				};
			}

			CompareProcedure(other, out int procTotal, out int procAccurate);
			CompareModifier(other, out int modTotal, out int modAccurate);

			// With VisitWideDiagnosis set, CompareDiagnosis is not called and both diagnosis
			// counts stay zero.
			if (!VisitWideDiagnosis)
			{
				CompareDiagnosis(other, out int dxTotal, out int dxAccurate);
				return new AccuracyStats
				{
					ProcedureTotal = procTotal,
					ProcedureAccurate = procAccurate,
					ModTotal = modTotal,
					ModAccurate = modAccurate,
					DxTotal = dxTotal,
					DxAccurate = dxAccurate
				};
			}
			return new AccuracyStats
			{
				ProcedureTotal = procTotal,
				ProcedureAccurate = procAccurate,
				ModTotal = modTotal,
				ModAccurate = modAccurate,
				DxTotal = 0,
				DxAccurate = 0
			};
		}

		public void CompareProcedure(CalculationProcedure other, out int ProcedureTotal, out int ProcedureAccurate)
		{
			if (!IsOtherService)
			{
				ProcedureTotal = 0;
				ProcedureAccurate = 0;
				return;
			}

			if (other == null)
			{
				ProcedureTotal = IsBlank ? 0 : TotalProcedures;
				ProcedureAccurate = 0;
				return;
			}

			// If either side is single, the pair scores as one procedure whatever the units.
			var singleProc = IsSingleProcedure || other.IsSingleProcedure;

			// When only one side is blank, that side's partner supplies the units total and
			// nothing is accurate; two blank lines score nothing.
			if (other.IsBlank)
			{
				if (IsBlank)
				{
					ProcedureTotal = 0;
					ProcedureAccurate = 0;
				} else
				{
					ProcedureTotal = singleProc ? 1 : Units;
					ProcedureAccurate = 0;
				}
			} else if (IsBlank)
			{
				ProcedureTotal = singleProc ? 1 : other.Units;
				ProcedureAccurate = 0;
			} else if (ProcedureCode == other.ProcedureCode)
			{
				// Same code: matching units are fully accurate; otherwise the smaller count is
				// accurate out of the larger. For example, 2 units here and 5 on the other side
				// (neither single) gives 2 of 5, while a single mismatch gives 0 of 1.
				if (other.Units == Units)
				{
					if (singleProc)
					{
						ProcedureAccurate = 1;
						ProcedureTotal = 1;
					} else
					{
						ProcedureTotal = Units;
						ProcedureAccurate = Units;
					}
				} else
				{
					if (singleProc)
					{
						ProcedureAccurate = 0;
						ProcedureTotal = 1;
					} else
					{
						if (other.Units > Units)
						{
							ProcedureTotal = other.Units;
							ProcedureAccurate = Units;
						} else
						{
							ProcedureTotal = Units;
							ProcedureAccurate = other.Units;
						}
					}
				}
			} else
			{
				// Different codes score nothing accurate out of the larger unit count, or out of 1
				// when single.
				ProcedureTotal = singleProc ? 1 : other.Units > Units ? other.Units : Units;
				ProcedureAccurate = 0;
			}
		}

		public void CompareModifier(CalculationProcedure other, out int ModTotal, out int ModAccurate)
		{
			// Unlike CompareProcedure, other must not be null here. The total is the longer list's
			// count and accurate is the number of distinct shared modifiers (Intersect drops
			// duplicates), e.g. [25, 59] against [25] gives 1 of 2.
			ModTotal = other.Modifiers.Count > Modifiers.Count ? other.Modifiers.Count : Modifiers.Count;
			ModAccurate = other.Modifiers.Intersect(Modifiers).Count();
		}

		public void CompareDiagnosis(CalculationProcedure other, out int DxTotal, out int DxAccurate)
		{
			// A blank side adds no correct codes; the total is the other side's diagnosis count.
			if (other.IsBlank)
			{
				DxTotal = DiagnosisCodes.Count;
				DxAccurate = 0;
				return;
			}
			if (IsBlank)
			{
				DxTotal = other.DiagnosisCodes.Count;
				DxAccurate = 0;
				return;
			}

			// Scored like modifiers: [A, B, C] against [B, D] gives 1 of 3.
			DxTotal = other.DiagnosisCodes.Count > DiagnosisCodes.Count ? other.DiagnosisCodes.Count : DiagnosisCodes.Count;
			DxAccurate = other.DiagnosisCodes.Intersect(DiagnosisCodes).Count();
		}

		public ProcedureChanges CheckUpdatesNeeded(CalculationProcedure update)
		{
			var changes = ProcedureChanges.None;
			// With no update, each part this line still holds is flagged, so applying the flags
			// would have to clear them.
			if (update == null)
			{
				if (!IsBlank)
				{
					changes |= ProcedureChanges.Procedure;
				}
				if (Modifiers.Count > 0)
				{
					changes |= ProcedureChanges.Modifier;
				}
				if (DiagnosisCodes.Count > 0)
				{
					changes |= ProcedureChanges.Diagnosis;
				}
			} else
			{
				// Any difference in code, single flag or units marks the whole procedure part as
				// changed.
				if (ProcedureCode != update.ProcedureCode || IsSingleProcedure != update.IsSingleProcedure || Units != update.Units)
				{
					changes |= ProcedureChanges.Procedure;
				}
				if (!changes.HasFlag(ProcedureChanges.Modifier))
				{
					// Compared as multisets: each modifier here removes one matching entry from a
					// copy of the update's list. A miss flags a change, so order is ignored but
					// duplicate counts matter, e.g. [A, A] against [A, B] is flagged.
					if (Modifiers.Count == update.Modifiers.Count)
					{
						var bizMods = Modifiers.ToList();
						var updateMods = update.Modifiers.ToList();
						foreach (var mod in bizMods)
						{
							if(!updateMods.Remove(mod))
							{
								changes |= ProcedureChanges.Modifier; break;
							}
						}
						if (updateMods.Count != 0) changes |= ProcedureChanges.Modifier;
					} else
					{
						changes |= ProcedureChanges.Modifier;
					}
				}
				// Diagnosis codes are checked the same way, and a count difference alone is enough
				// to flag them.
				if (DiagnosisCodes.Count == update.DiagnosisCodes.Count)
				{
					var bizDx = DiagnosisCodes.ToList();
					var updateDx = update.DiagnosisCodes.ToList();
					foreach (var dx in bizDx)
					{
						if(! updateDx.Remove(dx) )
						{
							changes |= ProcedureChanges.Diagnosis; break;
						}
					}
					if (updateDx.Count != 0) changes |= ProcedureChanges.Diagnosis;
				} else
				{
					changes |= ProcedureChanges.Diagnosis;
				}
			}
			return changes;
		}

		/// <summary>
		/// Same rules as the overload above, but reading the raw visit data's Code,
		/// SingleProcedure, lstModifiers and the codes of its Diagnoses.
		/// </summary>
		public ProcedureChanges CheckUpdatesNeeded(clsVisitProceduresData update) 
		{
			var changes = ProcedureChanges.None;
			if (update == null)
			{
				if (!IsBlank)
				{
					changes |= ProcedureChanges.Procedure;
				}
				if (Modifiers.Count > 0)
				{
					changes |= ProcedureChanges.Modifier;
				}
				if (DiagnosisCodes.Count > 0)
				{
					changes |= ProcedureChanges.Diagnosis;
				}
			} else
			{
				if (ProcedureCode != update.Code || IsSingleProcedure != update.SingleProcedure || Units != update.Units)
				{
					changes |= ProcedureChanges.Procedure;
				}
				if (!changes.HasFlag(ProcedureChanges.Modifier))
				{
					if (Modifiers.Count == update.lstModifiers.Count)
					{
						var bizMods = Modifiers.ToList();
						var updateMods = update.lstModifiers.ToList();
						foreach (var mod in bizMods)
						{
							if(!updateMods.Remove(mod))
							{
								changes |= ProcedureChanges.Modifier; break;
							}
						}
						if (updateMods.Count != 0) changes |= ProcedureChanges.Modifier;
					} else
					{
						changes |= ProcedureChanges.Modifier;
					}
				}
				if (DiagnosisCodes.Count == update.Diagnoses.Count)
				{
					var bizDx = DiagnosisCodes.ToList();
					var updateDx = update.Diagnoses.Select(o => o.DiagnosisCode).ToList();
					foreach (var dx in bizDx)
					{
						if(! updateDx.Remove(dx) )
						{
							changes |= ProcedureChanges.Diagnosis; break;
						}
					}
					if (updateDx.Count != 0) changes |= ProcedureChanges.Diagnosis;
				} else
				{
					changes |= ProcedureChanges.Diagnosis;
				}
			}
			return changes;
		}

		private bool VisitProcedureBlank( clsVisitProceduresData proc )
		{
			return proc.Diagnoses.Count == 0 && string.IsNullOrEmpty(proc.Code);
		}

		/// <summary>
		/// Only flagged parts are overwritten, so pass the flags from CheckUpdatesNeeded for this
		/// same update. update must be non-null whenever any flag is set.
		/// </summary>
		public void UpdateFromProcedure(clsVisitProceduresData update, ProcedureChanges changesNeeded)
		{
			if (changesNeeded.HasFlag(ProcedureChanges.Procedure))
			{
				ProcedureCode = update.Code;
				IsSingleProcedure = update.SingleProcedure;
				Units = update.Units;
			}

			if (changesNeeded.HasFlag(ProcedureChanges.Modifier))
			{
				Modifiers = update.CopyModifierList();
			}

			if (changesNeeded.HasFlag(ProcedureChanges.Diagnosis))
			{
				DiagnosisCodes = update.Diagnoses.Select(o => o.DiagnosisCode).ToList();
			}
		}


		/// <summary>
		/// Lists are copied with ToList, so later edits to the update's lists do not reach this
		/// line.
		/// </summary>
		public void UpdateFromProcedure(CalculationProcedure update, ProcedureChanges changesNeeded)
		{
			if (changesNeeded.HasFlag(ProcedureChanges.Procedure))
			{
				ProcedureCode = update.ProcedureCode;
				IsSingleProcedure = update.IsSingleProcedure;
				Units = update.Units;
			}

			if (changesNeeded.HasFlag(ProcedureChanges.Modifier))
			{
				Modifiers = update.Modifiers.ToList();
			}

			if (changesNeeded.HasFlag(ProcedureChanges.Diagnosis))
			{
				DiagnosisCodes = update.DiagnosisCodes.ToList();
			}
		}
	}
}
