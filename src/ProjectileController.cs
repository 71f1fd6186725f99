using System.Collections.Generic;

/// <summary>
/// Makes and follows the projectiles of one skill use that belong together (the knight's two
/// tornadoes ...). The controllers of an owner are numbered in the order they were created, so
/// that another device can tell which one a network message means; a projectile that ends is
/// dropped from the enabled list.
/// </summary>
public abstract class ProjectileController
{
	private static Dictionary<int, List<ProjectileController>> _ownerControllers = new Dictionary<int, List<ProjectileController>>();

	protected ObjectBase _owner;

	protected List<Projectile> _enableProjectiles = new List<Projectile>();

	protected ProjectileController(ObjectBase owner)
	{
		_owner = owner;
	}

	public ObjectBase _Owner
	{
		get { return _owner; }
	}

	public List<Projectile> _EnableProjectiles
	{
		get { return _enableProjectiles; }
	}

	/// <summary>
	/// Makes the projectiles; uniqueCode 0 lets the object manager number them.
	/// </summary>
	protected abstract List<Projectile> MakeProjectile(int uniqueCode);

	public List<Projectile> Create(int uniqueCode = 0)
	{
		Register();
		List<Projectile> projectiles = MakeProjectile(uniqueCode);
		if (projectiles != null)
		{
			for (int i = 0; i < projectiles.Count; i++)
			{
				if (projectiles[i] != null)
				{
					projectiles[i].AttachController(this);
				}
			}
		}
		return projectiles;
	}

	private void Register()
	{
		if (_owner == null)
		{
			return;
		}
		List<ProjectileController> controllers;
		if (!_ownerControllers.TryGetValue(_owner._UniqueCode, out controllers))
		{
			controllers = new List<ProjectileController>();
			_ownerControllers.Add(_owner._UniqueCode, controllers);
		}
		if (!controllers.Contains(this))
		{
			controllers.Add(this);
		}
	}

	/// <summary>
	/// The controller's number among its owner's controllers; -1 when it was never created.
	/// </summary>
	public int GetOwnerRegistIndex()
	{
		List<ProjectileController> controllers;
		if (_owner == null || !_ownerControllers.TryGetValue(_owner._UniqueCode, out controllers))
		{
			return -1;
		}
		return controllers.IndexOf(this);
	}

	/// <summary>
	/// The owner's controller with this number (GetOwnerRegistIndex), or null.
	/// </summary>
	public static ProjectileController GetOwnerController(ObjectBase owner, int index)
	{
		List<ProjectileController> controllers;
		if (owner == null || !_ownerControllers.TryGetValue(owner._UniqueCode, out controllers) || index < 0 || index >= controllers.Count)
		{
			return null;
		}
		return controllers[index];
	}

	public void DisabledProjectile(Projectile projectile)
	{
		_enableProjectiles.Remove(projectile);
	}
}
