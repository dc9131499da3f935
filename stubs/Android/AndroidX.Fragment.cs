// Stand-in for AndroidX Fragment: Fragment, DialogFragment, FragmentActivity and a FragmentManager whose
// transactions run the fragment lifecycle on commit and put the fragment's view into its container (a
// detached fragment stays with its manager without a view). FragmentPagerAdapter gives a ViewPager its
// pages as fragments in the pager, through the manager.
// States: 0 none, 1 created, 2 view and activity created, 3 started, 4 resumed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
	public class Fragment : Java.Lang.Object
	{
		FragmentManager childManager;
		bool hasOptionsMenu;

		public Fragment()
		{
		}

		protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		// What the manager keeps.
		internal int State { get; set; }
		internal FragmentManager Manager { get; set; }
		internal int ContainerId { get; set; }
		internal bool Added { get; set; }
		internal bool FromLayout { get; set; }
		internal ViewGroup InflatedInto { get; set; }
		internal bool Detached { get; set; }
		// A lifecycle call threw: as on a device the fragment goes no further (the host records the exception).
		internal bool Failed { get; set; }
		public bool IsDetached => Detached;

		public Bundle Arguments { get; set; }
		public View View { get; internal set; }
		public int Id { get; internal set; }
		public string Tag { get; internal set; }
		public bool IsHidden { get; internal set; }
		public FragmentActivity Activity => Manager?.HostActivity;
		public Context Context => Activity;
		public Resources Resources => RequireContext().Resources;
		public Fragment ParentFragment => Manager?.ParentFragment;
		public Fragment TargetFragment { get; private set; }
		public int TargetRequestCode { get; private set; }

		public void SetTargetFragment(Fragment fragment, int requestCode)
		{
			TargetFragment = fragment;
			TargetRequestCode = requestCode;
		}

		public FragmentManager FragmentManager => Manager;
		public FragmentManager ParentFragmentManager => Manager ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not associated with a fragment manager.");
		public FragmentManager ChildFragmentManager => childManager ??= new FragmentManager(null, this);
		internal FragmentManager ChildManagerIfAny => childManager;
		public bool IsAdded => Manager != null && Added;
		public bool IsVisible => IsAdded && !IsHidden && View != null && View.Parent != null && View.Visibility == ViewStates.Visible;
		public bool HasOptionsMenu
		{
			get => hasOptionsMenu;
			set => SetHasOptionsMenu(value);
		}

		public void SetHasOptionsMenu(bool hasMenu)
		{
			hasOptionsMenu = hasMenu;
			if (IsAdded && !IsHidden)
				Activity?.InvalidateOptionsMenu();
		}

		public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");
		public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to a context.");
		public string GetString(int resId) => Resources.GetString(resId);

		public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(RequireActivity(), intent, -1, null);
		public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartActivity(RequireActivity(), intent, requestCode, this);

		public virtual void OnAttach(Context context)
		{
		}

		public virtual void OnAttachFragment(Fragment childFragment)
		{
		}

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public virtual void OnViewCreated(View view, Bundle savedInstanceState)
		{
		}

		public virtual void OnActivityCreated(Bundle savedInstanceState)
		{
		}

		public virtual void OnViewStateRestored(Bundle savedInstanceState)
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnStop()
		{
		}

		public virtual void OnDestroyView()
		{
		}

		public virtual void OnDestroy()
		{
		}

		public virtual void OnDetach()
		{
		}

		public virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		public virtual void OnHiddenChanged(bool hidden)
		{
		}

		public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
		}

		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		// Where the view goes once made; DialogFragment puts it into its dialog instead.
		internal virtual void PlaceView(ViewGroup container)
		{
			if (View != null && View.Parent == null && container != null)
				container.AddView(View);
		}

		internal virtual void AfterStart()
		{
		}

		internal virtual void BeforeStop()
		{
		}

		internal virtual void BeforeDestroyView()
		{
		}

		// The animation of a transaction with custom animations: none of its own, the caller may load nextAnim.
		public virtual Android.Views.Animations.Animation OnCreateAnimation(int transit, bool enter, int nextAnim) => null;

		public virtual void OnConfigurationChanged(Configuration newConfig)
		{
		}

		public string GetText(int resId) => Resources.GetString(resId);
	}

	public class DialogFragment : Fragment
	{
		public DialogFragment()
		{
		}

		protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Dialog Dialog { get; private set; }
		public bool ShowsDialog { get; set; } = true;
		public bool Cancelable { get; set; } = true;

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext());

		public virtual void OnCancel(IDialogInterface dialog)
		{
		}

		public virtual void OnDismiss(IDialogInterface dialog)
		{
			if (IsAdded)
				ParentFragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
		}

		public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

		public virtual void Dismiss()
		{
			if (Dialog != null && Dialog.IsShowing)
				Dialog.Dismiss();
			else if (IsAdded)
				ParentFragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
		}

		internal override void PlaceView(ViewGroup container)
		{
			if (!ShowsDialog)
			{
				base.PlaceView(container);
				return;
			}
			Dialog = OnCreateDialog(null);
			Dialog.SetCancelable(Cancelable);
			Dialog.Canceled = OnCancel;
			Dialog.Dismissed = OnDismiss;
			if (View != null)
				Dialog.SetContentView(View);
		}

		internal override void AfterStart() => Dialog?.Show();

		internal override void BeforeDestroyView()
		{
			var dialog = Dialog;
			Dialog = null;
			if (dialog != null)
			{
				dialog.Dismissed = null;
				dialog.Dismiss();
			}
		}
	}

	public class FragmentActivity : Activity
	{
		FragmentManager fragments;

		public FragmentActivity()
		{
		}

		protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this, null);

		internal override FragmentManager FragmentHost => SupportFragmentManager;

		// Back pops the fragment back stack first.
		public override void OnBackPressed()
		{
			if (!SupportFragmentManager.PopBackStackImmediate())
				base.OnBackPressed();
		}

		internal override void DispatchFragments(int state) => SupportFragmentManager.DispatchState(state);
		internal override void SaveFragments() => SupportFragmentManager.SaveState();
		internal override void CreateFragmentMenus(IMenu menu) => SupportFragmentManager.CreateMenus(menu, MenuInflater);
		internal override bool FragmentMenuItemSelected(IMenuItem item) => SupportFragmentManager.MenuItemSelected(item);
	}

	public class FragmentManager : Java.Lang.Object
	{
		public const int PopBackStackInclusive = 1;

		readonly FragmentActivity activity;
		readonly List<Fragment> added = new List<Fragment>();
		readonly List<Fragment> parked = new List<Fragment>();
		readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
		readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
		int state;
		bool executing;

		internal FragmentManager(FragmentActivity activity, Fragment parent)
		{
			this.activity = activity;
			ParentFragment = parent;
		}

		internal FragmentActivity HostActivity => activity ?? ParentFragment?.Activity;
		internal Fragment ParentFragment { get; }
		internal IEnumerable<Fragment> Added => added;

		public IList<Fragment> Fragments => added.Where(f => !f.Detached).ToList();
		public int BackStackEntryCount => backStack.Count;
		public bool IsStateSaved { get; private set; }

		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

		public Fragment FindFragmentById(int id) => added.AsEnumerable().Reverse().Concat(parked).FirstOrDefault(f => f.Id == id);
		public Fragment FindFragmentByTag(string tag) => tag == null ? null : added.AsEnumerable().Reverse().Concat(parked).FirstOrDefault(f => f.Tag == tag);

		public bool ExecutePendingTransactions()
		{
			if (executing)
				throw new Java.Lang.IllegalStateException("FragmentManager is already executing transactions");
			bool any = false;
			while (pending.Count > 0)
			{
				var transaction = pending[0];
				pending.RemoveAt(0);
				Execute(transaction);
				any = true;
			}
			return any;
		}

		public void PopBackStack() => new Handler(Looper.MainLooper).Post(() => PopBackStackImmediate());
		public void PopBackStack(string name, int flags) => new Handler(Looper.MainLooper).Post(() => PopBackStackImmediate(name, flags));
		public bool PopBackStackImmediate() => PopBackStackImmediate(null, 0);

		// Pops the last entry, or (with a name) the entries above that name, and with Inclusive that one too.
		public bool PopBackStackImmediate(string name, int flags)
		{
			ExecutePendingTransactions();
			int index = backStack.Count - 1;
			if (name != null)
			{
				index = backStack.FindLastIndex(t => t.Name == name);
				if (index < 0)
					return false;
				if ((flags & PopBackStackInclusive) == 0)
					index++;
			}
			if (index < 0 || index >= backStack.Count)
				return false;
			while (backStack.Count > index)
			{
				var transaction = backStack[backStack.Count - 1];
				backStack.RemoveAt(backStack.Count - 1);
				Reverse(transaction);
			}
			return true;
		}

		// Commit runs the transaction from the main looper (or sooner, when the host moves to a new state).
		internal void Enqueue(FragmentTransaction transaction)
		{
			pending.Add(transaction);
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (pending.Contains(transaction))
					ExecutePendingTransactions();
			});
		}

		internal void ExecuteNow(FragmentTransaction transaction)
		{
			ExecutePendingTransactions();
			Execute(transaction);
		}

		void Execute(FragmentTransaction transaction)
		{
			executing = true;
			try
			{
				foreach (var op in transaction.Ops)
				{
					switch (op.Kind)
					{
						case FragmentTransaction.OpKind.Add:
							AddFragment(op.Fragment, op.ContainerId, op.Tag);
							break;
						case FragmentTransaction.OpKind.Replace:
							foreach (var old in added.Where(f => f.ContainerId == op.ContainerId && f != op.Fragment && !f.Detached).ToList())
							{
								op.Replaced.Add(old);
								RemoveFragment(old, transaction.AddToBackStackCalled);
							}
							AddFragment(op.Fragment, op.ContainerId, op.Tag);
							break;
						case FragmentTransaction.OpKind.Remove:
							RemoveFragment(op.Fragment, transaction.AddToBackStackCalled);
							break;
						case FragmentTransaction.OpKind.Hide:
							SetHidden(op.Fragment, true);
							break;
						case FragmentTransaction.OpKind.Show:
							SetHidden(op.Fragment, false);
							break;
						case FragmentTransaction.OpKind.Detach:
							SetDetached(op.Fragment, true);
							break;
						case FragmentTransaction.OpKind.Attach:
							SetDetached(op.Fragment, false);
							break;
					}
				}
				if (transaction.AddToBackStackCalled)
					backStack.Add(transaction);
			}
			finally
			{
				executing = false;
			}
		}

		void Reverse(FragmentTransaction transaction)
		{
			foreach (var op in transaction.Ops.AsEnumerable().Reverse())
			{
				switch (op.Kind)
				{
					case FragmentTransaction.OpKind.Add:
						RemoveFragment(op.Fragment, false);
						break;
					case FragmentTransaction.OpKind.Replace:
						RemoveFragment(op.Fragment, false);
						foreach (var old in op.Replaced)
							AddFragment(old, old.ContainerId, old.Tag);
						op.Replaced.Clear();
						break;
					case FragmentTransaction.OpKind.Remove:
						AddFragment(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag);
						break;
					case FragmentTransaction.OpKind.Hide:
						SetHidden(op.Fragment, false);
						break;
					case FragmentTransaction.OpKind.Show:
						SetHidden(op.Fragment, true);
						break;
					case FragmentTransaction.OpKind.Detach:
						SetDetached(op.Fragment, false);
						break;
					case FragmentTransaction.OpKind.Attach:
						SetDetached(op.Fragment, true);
						break;
				}
			}
		}

		void AddFragment(Fragment fragment, int containerId, string tag)
		{
			if (fragment.Added && fragment.Manager == this)
				throw new Java.Lang.IllegalStateException($"Fragment already added: {fragment}");
			parked.Remove(fragment);
			fragment.Detached = false;
			fragment.Manager = this;
			fragment.ContainerId = containerId;
			fragment.Id = containerId;
			fragment.Tag = tag ?? fragment.Tag;
			fragment.Added = true;
			added.Add(fragment);
			Move(fragment, state);
		}

		// A fragment removed by a transaction on the back stack keeps its instance (state created) for the pop.
		void RemoveFragment(Fragment fragment, bool keep)
		{
			added.Remove(fragment);
			fragment.Added = false;
			if (keep)
			{
				parked.Add(fragment);
				Move(fragment, Math.Min(state, 1));
			}
			else
			{
				parked.Remove(fragment);
				Move(fragment, 0);
			}
		}

		// A detached fragment keeps its instance and its place in the manager; its view is destroyed.
		void SetDetached(Fragment fragment, bool detached)
		{
			if (fragment.Detached == detached || !fragment.Added || fragment.Manager != this)
				return;
			fragment.Detached = detached;
			Move(fragment, detached ? Math.Min(state, 1) : state);
		}

		void SetHidden(Fragment fragment, bool hidden)
		{
			if (fragment.IsHidden == hidden)
				return;
			fragment.IsHidden = hidden;
			if (fragment.View != null)
				fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
			fragment.OnHiddenChanged(hidden);
		}

		// A <fragment> element: added now, with its view made for the parent being inflated.
		internal View InflateFragment(Fragment fragment, ViewGroup parent, int id, string tag)
		{
			fragment.FromLayout = true;
			fragment.InflatedInto = parent;
			AddFragment(fragment, id, tag);
			if (fragment.State < 1)
				Move(fragment, 1);
			if (fragment.View == null)
				CreateView(fragment, parent);
			if (fragment.View == null)
				throw new Java.Lang.IllegalStateException($"Fragment {fragment.GetType().FullName} did not create a view.");
			if (fragment.View.Id == View.NoId)
				fragment.View.Id = id;
			return fragment.View;
		}

		internal void DispatchState(int newState)
		{
			if (newState >= 2)
				IsStateSaved = false;
			if (newState > state)
				ExecutePendingTransactions();
			state = newState;
			// Each fragment moves on its own: one that throws is recorded and stops, the others go on.
			foreach (var fragment in added.ToList())
				Looper.Run(() => Move(fragment, fragment.Detached ? Math.Min(newState, 1) : newState));
			foreach (var fragment in parked.ToList())
				Looper.Run(() => Move(fragment, Math.Min(newState, 1)));
		}

		internal void SaveState()
		{
			IsStateSaved = true;
			foreach (var fragment in added.ToList())
			{
				// The bundle is dropped here, and every lifecycle call in this stub gets a null
				// savedInstanceState, so no fragment state is ever restored, unlike the library.
				fragment.OnSaveInstanceState(new Bundle());
				fragment.ChildManagerIfAny?.SaveState();
			}
		}

		// Steps the fragment up or down one state at a time; its child manager follows it.
		void Move(Fragment f, int target)
		{
			if (f.Failed)
			{
				// It goes no further, but taken out of view (removed, replaced, detached) its view goes.
				if (target < 2 && f.View != null)
				{
					(f.View.Parent as ViewGroup)?.RemoveView(f.View);
					f.View = null;
				}
				return;
			}
			try
			{
				Step(f, target);
			}
			catch
			{
				f.Failed = true;
				throw;
			}
		}

		void Step(Fragment f, int target)
		{
			while (f.State < target)
			{
				f.State++;
				switch (f.State)
				{
					case 1:
						f.Manager = this;
						f.OnAttach(HostActivity);
						ParentFragment?.OnAttachFragment(f);
						f.OnCreate(null);
						break;
					case 2:
						if (f.View == null)
							CreateView(f, f.FromLayout ? f.InflatedInto : FindContainer(f));
						f.OnActivityCreated(null);
						f.OnViewStateRestored(null);
						// As the support library does, a fragment with a menu that comes into view rebuilds the options menu.
						if (f.HasOptionsMenu && !f.IsHidden)
							HostActivity?.InvalidateOptionsMenu();
						break;
					case 3:
						f.OnStart();
						f.AfterStart();
						break;
					case 4:
						f.OnResume();
						break;
				}
				f.ChildManagerIfAny?.DispatchState(f.State);
			}
			while (f.State > target)
			{
				f.ChildManagerIfAny?.DispatchState(f.State - 1);
				f.State--;
				switch (f.State)
				{
					case 3:
						f.OnPause();
						break;
					case 2:
						f.BeforeStop();
						f.OnStop();
						break;
					case 1:
						f.BeforeDestroyView();
						f.OnDestroyView();
						(f.View?.Parent as ViewGroup)?.RemoveView(f.View);
						f.View = null;
						// And one that leaves it (removed, replaced, detached) rebuilds it without its items.
						if (f.HasOptionsMenu && !f.IsHidden)
							HostActivity?.InvalidateOptionsMenu();
						break;
					case 0:
						f.OnDestroy();
						f.OnDetach();
						if (!f.Added)
							f.Manager = null;
						break;
				}
			}
		}

		void CreateView(Fragment f, ViewGroup container)
		{
			var inflater = new LayoutInflater(HostActivity, f.ChildFragmentManager);
			f.View = f.OnCreateView(inflater, container, null);
			if (f.View != null && f.IsHidden)
				f.View.Visibility = ViewStates.Gone;
			f.PlaceView(f.FromLayout ? null : container);
			if (f.View != null)
				f.OnViewCreated(f.View, null);
		}

		ViewGroup FindContainer(Fragment f)
		{
			if (f.ContainerId == 0)
				return null;
			var root = ParentFragment != null ? ParentFragment.View : HostActivity?.Content;
			var found = root?.FindViewById(f.ContainerId);
			if (found is ViewGroup group)
				return group;
			string name = HostResources.Name("Id", f.ContainerId) ?? "unknown";
			throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{f.ContainerId:x} ({name}) for fragment {f.GetType().Name}");
		}

		internal void CreateMenus(IMenu menu, MenuInflater inflater)
		{
			foreach (var fragment in added.Where(f => !f.IsHidden && f.State >= 2).ToList())
			{
				if (fragment.HasOptionsMenu)
					fragment.OnCreateOptionsMenu(menu, inflater);
				fragment.ChildManagerIfAny?.CreateMenus(menu, inflater);
			}
		}

		internal bool MenuItemSelected(IMenuItem item)
		{
			foreach (var fragment in added.Where(f => !f.IsHidden && f.State >= 2).ToList())
			{
				if (fragment.HasOptionsMenu && fragment.OnOptionsItemSelected(item))
					return true;
				if (fragment.ChildManagerIfAny?.MenuItemSelected(item) == true)
					return true;
			}
			return false;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal enum OpKind
		{
			Add,
			Replace,
			Remove,
			Hide,
			Show,
			Detach,
			Attach,
		}

		internal sealed class Op
		{
			public OpKind Kind;
			public Fragment Fragment;
			public int ContainerId;
			public string Tag;
			public readonly List<Fragment> Replaced = new List<Fragment>();
		}

		readonly FragmentManager manager;
		bool committed;

		internal FragmentTransaction(FragmentManager manager) => this.manager = manager;

		internal List<Op> Ops { get; } = new List<Op>();
		internal bool AddToBackStackCalled { get; private set; }
		internal string Name { get; private set; }

		public FragmentTransaction Add(Fragment fragment, string tag) => Push(OpKind.Add, 0, fragment, tag);
		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Push(OpKind.Add, containerViewId, fragment, null);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Push(OpKind.Add, containerViewId, fragment, tag);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Push(OpKind.Replace, containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Push(OpKind.Replace, containerViewId, fragment, tag);
		public FragmentTransaction Remove(Fragment fragment) => Push(OpKind.Remove, 0, fragment, null);
		public FragmentTransaction Hide(Fragment fragment) => Push(OpKind.Hide, 0, fragment, null);
		public FragmentTransaction Show(Fragment fragment) => Push(OpKind.Show, 0, fragment, null);
		public FragmentTransaction Detach(Fragment fragment) => Push(OpKind.Detach, 0, fragment, null);
		public FragmentTransaction Attach(Fragment fragment) => Push(OpKind.Attach, 0, fragment, null);

		public FragmentTransaction AddToBackStack(string name)
		{
			AddToBackStackCalled = true;
			Name = name;
			return this;
		}

		/// <summary>
		/// Both overloads ignore their arguments here, while FragmentTransaction plays these
		/// animations as fragments enter and leave.
		/// </summary>
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
		public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;

		public int Commit() => Commit(false);
		public int CommitAllowingStateLoss() => Commit(true);

		public void CommitNow()
		{
			Committing(false);
			manager.ExecuteNow(this);
		}

		public void CommitNowAllowingStateLoss()
		{
			Committing(true);
			manager.ExecuteNow(this);
		}

		int Commit(bool allowStateLoss)
		{
			Committing(allowStateLoss);
			manager.Enqueue(this);
			return AddToBackStackCalled ? manager.BackStackEntryCount : -1;
		}

		void Committing(bool allowStateLoss)
		{
			if (committed)
				throw new Java.Lang.IllegalStateException("commit already called");
			if (!allowStateLoss && manager.IsStateSaved)
				throw new Java.Lang.IllegalStateException("Can not perform this action after onSaveInstanceState");
			committed = true;
		}

		FragmentTransaction Push(OpKind kind, int containerId, Fragment fragment, string tag)
		{
			Ops.Add(new Op { Kind = kind, Fragment = fragment ?? throw new ArgumentNullException(nameof(fragment)), ContainerId = containerId, Tag = tag });
			return this;
		}
	}

	// Pages as fragments added to the pager (its id is their container), tagged by pager and position; a
	// destroyed page is detached, and found again by its tag when the page comes back.
	public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
	{
		readonly FragmentManager manager;
		FragmentTransaction transaction;

		protected FragmentPagerAdapter(FragmentManager fm) => manager = fm;

		protected FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public abstract Fragment GetItem(int position);

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			if (container.Id == View.NoId)
				throw new Java.Lang.IllegalStateException($"ViewPager with adapter {this} requires a view id");
			transaction ??= manager.BeginTransaction();
			// The tag is built from the position itself here, while FragmentPagerAdapter builds it
			// from GetItemId(position), which is the position only by default.
			string name = "android:switcher:" + container.Id + ":" + position;
			var fragment = manager.FindFragmentByTag(name);
			if (fragment != null)
				transaction.Attach(fragment);
			else
			{
				fragment = GetItem(position);
				transaction.Add(container.Id, fragment, name);
			}
			return fragment;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			transaction ??= manager.BeginTransaction();
			transaction.Detach((Fragment)@object);
		}

		public override void FinishUpdate(ViewGroup container)
		{
			var done = transaction;
			transaction = null;
			done?.CommitNowAllowingStateLoss();
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
	}
}
