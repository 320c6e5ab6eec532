-- Stand-in for SQL Server: the T-SQL functions, the bit comparisons and the catalog views that the
-- program's SQL uses, written for PostgreSQL. Run on every database that the stand-in makes.
CREATE SCHEMA standin;
CREATE SCHEMA sys;
CREATE EXTENSION citext SCHEMA standin;
SET search_path = public, standin;
DO $$ BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = public, standin', current_database()); END $$;

-- bit columns are PostgreSQL booleans: 0 and 1 are stored into them and compared with them.
UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
CREATE FUNCTION standin.bit_eq(boolean, integer) RETURNS boolean AS 'SELECT $1 = ($2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION standin.bit_ne(boolean, integer) RETURNS boolean AS 'SELECT $1 <> ($2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION standin.int_eq_bit(integer, boolean) RETURNS boolean AS 'SELECT ($1 <> 0) = $2' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR standin.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = standin.bit_eq);
CREATE OPERATOR standin.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = standin.bit_ne);
CREATE OPERATOR standin.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = standin.int_eq_bit);

CREATE FUNCTION standin.isnull(anycompatible, anycompatible) RETURNS anycompatible AS 'SELECT COALESCE($1, $2)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION standin.isnull(boolean, integer) RETURNS boolean AS 'SELECT COALESCE($1, $2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION standin.iif(boolean, anycompatible, anycompatible) RETURNS anycompatible AS 'SELECT CASE WHEN $1 THEN $2 ELSE $3 END' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION standin.newid() RETURNS uuid AS 'SELECT gen_random_uuid()' LANGUAGE sql VOLATILE;
CREATE FUNCTION standin.len(text) RETURNS integer AS 'SELECT length(rtrim($1))' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION standin.charindex(text, text) RETURNS integer AS 'SELECT strpos($2, $1)' LANGUAGE sql IMMUTABLE;

-- Procedures are kept as their T-SQL text; EXEC rewrites and runs the body.
CREATE TABLE standin.procedures (object_id bigint GENERATED ALWAYS AS IDENTITY (START WITH 1000000000) PRIMARY KEY, name citext NOT NULL UNIQUE, definition text NOT NULL);

-- The catalog views, with the names compared without regard to case.
CREATE VIEW sys.tables AS
  SELECT c.oid::bigint AS object_id, c.relname::citext AS name FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'public' AND c.relkind IN ('r', 'p');
CREATE VIEW sys.views AS
  SELECT c.oid::bigint AS object_id, c.relname::citext AS name FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'public' AND c.relkind = 'v';
CREATE VIEW sys.procedures AS SELECT object_id, name FROM standin.procedures;
CREATE VIEW sys.all_objects AS
  SELECT object_id, name, 'USER_TABLE'::citext AS type_desc FROM sys.tables
  UNION ALL SELECT object_id, name, 'VIEW'::citext FROM sys.views
  UNION ALL SELECT object_id, name, 'SQL_STORED_PROCEDURE'::citext FROM sys.procedures
  UNION ALL SELECT p.oid::bigint, p.proname::citext, (CASE WHEN p.proretset THEN 'SQL_TABLE_VALUED_FUNCTION' ELSE 'SQL_SCALAR_FUNCTION' END)::citext
  FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = 'public';
CREATE VIEW sys.all_columns AS
  SELECT a.attrelid::bigint AS object_id, a.attname::citext AS name, a.attnum::integer AS column_id FROM pg_attribute a
  WHERE a.attnum > 0 AND NOT a.attisdropped;
CREATE VIEW sys.indexes AS
  SELECT i.indrelid::bigint AS object_id, i.indexrelid::bigint AS index_id, c.relname::citext AS name,
  (CASE WHEN i.indisprimary THEN 1 ELSE 2 END) AS type, i.indisprimary AS is_primary_key
  FROM pg_index i JOIN pg_class c ON c.oid = i.indexrelid;
CREATE VIEW sys.default_constraints AS
  SELECT d.oid::bigint AS object_id, ('DF_' || c.relname || '_' || a.attname)::citext AS name, d.adrelid::bigint AS parent_object_id
  FROM pg_attrdef d JOIN pg_class c ON c.oid = d.adrelid JOIN pg_attribute a ON a.attrelid = d.adrelid AND a.attnum = d.adnum;
