/*
 * Supplies three text-only login steps from string resources through the fragment's Context, so
 * the fragment must be attached when the base class builds its content view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;

namespace PhoneBook.Droid
{
	public class InstructionLoginFragment: InstructionFragment
	{
		protected override InstructionStep[] GetSteps()
		{
			return new InstructionStep[] {
				new InstructionStep(Context.GetText(Resource.String.login_instruction_step_1), null),
				new InstructionStep(Context.GetText(Resource.String.login_instruction_step_2), null),
				new InstructionStep(Context.GetText(Resource.String.login_instruction_step_3), null),
			};
		}

	}
}
