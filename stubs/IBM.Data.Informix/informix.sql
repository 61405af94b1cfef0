-- The Informix system catalog over PostgreSQL's own catalog, created by the Informix driver stand-in
-- (stubs/IBM.Data.Informix) in a database on first use, as views owned by the catalog's owner "informix": the
-- Informix table and column names, the columns the tools read. An owner is a PostgreSQL schema; names keep
-- PostgreSQL's case (Informix folds to lower case too). Ids (tabid, procid, constrid, trigid) are PostgreSQL's oids;
-- a routine's specific name is SQL<oid>, as the DB2 stand-in gives it. Types are coded as Informix codes them
-- (coltype, +256 when NOT NULL). PostgreSQL's own schemas and the DB2 stand-in's catalog schemas are left out.
CREATE SCHEMA informix;
CREATE FUNCTION informix.shown(oid) RETURNS boolean LANGUAGE sql STABLE
  AS 'SELECT nspname !~ ''^(pg_|information_schema$|syscat$|sysibm$)'' FROM pg_namespace WHERE oid = $1';
CREATE FUNCTION informix.coltype(text) RETURNS smallint LANGUAGE sql IMMUTABLE
  AS 'SELECT (CASE $1 WHEN ''bpchar'' THEN 0 WHEN ''int2'' THEN 1 WHEN ''int4'' THEN 2 WHEN ''float8'' THEN 3
    WHEN ''float4'' THEN 4 WHEN ''numeric'' THEN 5 WHEN ''date'' THEN 7 WHEN ''timestamp'' THEN 10 WHEN ''bytea'' THEN 11
    WHEN ''text'' THEN 12 WHEN ''varchar'' THEN 13 WHEN ''interval'' THEN 14 WHEN ''bool'' THEN 45 WHEN ''int8'' THEN 52
    ELSE 40 END)::smallint';
-- Part n of an index key: the column number, negative when the column is in descending order; 0 past the key.
CREATE FUNCTION informix.part(int2[], int2[], int) RETURNS smallint LANGUAGE sql IMMUTABLE
  AS 'SELECT coalesce($1[$3] * (CASE WHEN coalesce($2[$3], 0) & 1 = 1 THEN -1 ELSE 1 END), 0)::smallint';

CREATE VIEW informix.systables AS
  SELECT c.relname::varchar AS tabname, n.nspname::varchar AS owner, c.oid::int8 AS tabid,
    (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'T' END)::char(1) AS tabtype, c.relnatts AS ncols
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE c.relkind IN ('r', 'p', 'v') AND informix.shown(n.oid);

CREATE VIEW informix.syscolumns AS
  SELECT a.attname::varchar AS colname, a.attrelid::int8 AS tabid, a.attnum AS colno,
    (informix.coltype(t.typname) + CASE WHEN a.attnotnull THEN 256 ELSE 0 END)::smallint AS coltype,
    (CASE WHEN a.atttypmod > 4 AND t.typname IN ('bpchar', 'varchar') THEN a.atttypmod - 4
      WHEN a.atttypmod > 4 AND t.typname = 'numeric' THEN ((a.atttypmod - 4) >> 16) * 256 + ((a.atttypmod - 4) & 65535)
      WHEN t.typname = 'numeric' THEN 16 * 256 + 255 WHEN t.typlen > 0 THEN t.typlen ELSE 0 END) AS collength
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_type t ON t.oid = a.atttypid
  WHERE a.attnum > 0 AND NOT a.attisdropped AND c.relkind IN ('r', 'p', 'v') AND informix.shown(c.relnamespace);

CREATE VIEW informix.sysdefaults AS
  SELECT d.adrelid::int8 AS tabid, d.adnum AS colno, 'T'::char(1) AS type, pg_get_expr(d.adbin, d.adrelid)::varchar AS "default"
  FROM pg_attrdef d JOIN pg_class c ON c.oid = d.adrelid WHERE informix.shown(c.relnamespace);

CREATE VIEW informix.sysviews AS
  SELECT c.oid::int8 AS tabid, 0::smallint AS seqno,
    ('create view ' || c.oid::regclass::text || ' as ' || pg_get_viewdef(c.oid))::varchar AS viewtext
  FROM pg_class c WHERE c.relkind = 'v' AND informix.shown(c.relnamespace);

-- Indexes, and the index Informix builds for each foreign key (PostgreSQL has none): a system-made name starting
-- with a blank.
CREATE VIEW informix.sysindexes AS
  SELECT idxname, owner, tabid, idxtype, clustered,
    informix.part(k, o, 1) AS part1, informix.part(k, o, 2) AS part2, informix.part(k, o, 3) AS part3, informix.part(k, o, 4) AS part4,
    informix.part(k, o, 5) AS part5, informix.part(k, o, 6) AS part6, informix.part(k, o, 7) AS part7, informix.part(k, o, 8) AS part8,
    informix.part(k, o, 9) AS part9, informix.part(k, o, 10) AS part10, informix.part(k, o, 11) AS part11, informix.part(k, o, 12) AS part12,
    informix.part(k, o, 13) AS part13, informix.part(k, o, 14) AS part14, informix.part(k, o, 15) AS part15, informix.part(k, o, 16) AS part16
  FROM (SELECT ic.relname::varchar AS idxname, n.nspname::varchar AS owner, i.indrelid::int8 AS tabid,
      (CASE WHEN i.indisunique THEN 'U' ELSE 'D' END)::char(1) AS idxtype, (CASE WHEN i.indisclustered THEN 'C' ELSE ' ' END)::char(1) AS clustered,
      string_to_array(i.indkey::text, ' ')::int2[] AS k, string_to_array(i.indoption::text, ' ')::int2[] AS o
    FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_namespace n ON n.oid = ic.relnamespace
    WHERE informix.shown(n.oid)
    UNION ALL
    SELECT (' ' || f.conrelid || '_' || f.oid)::varchar, n.nspname::varchar, f.conrelid::int8, 'D', ' ', f.conkey, NULL
    FROM pg_constraint f JOIN pg_namespace n ON n.oid = f.connamespace WHERE f.contype = 'f' AND informix.shown(n.oid)) x;

-- Constraints (P primary, U unique, R referential, C check) with the index that holds their columns.
CREATE VIEW informix.sysconstraints AS
  SELECT o.oid::int8 AS constrid, o.conname::varchar AS constrname, n.nspname::varchar AS owner, o.conrelid::int8 AS tabid,
    (CASE o.contype WHEN 'f' THEN 'R' ELSE upper(o.contype) END)::char(1) AS constrtype,
    (CASE o.contype WHEN 'f' THEN ' ' || o.conrelid || '_' || o.oid WHEN 'c' THEN NULL ELSE (SELECT relname FROM pg_class WHERE oid = o.conindid) END)::varchar AS idxname
  FROM pg_constraint o JOIN pg_namespace n ON n.oid = o.connamespace
  WHERE o.contype IN ('p', 'u', 'f', 'c') AND o.conrelid <> 0 AND informix.shown(n.oid);

CREATE VIEW informix.sysreferences AS
  SELECT o.oid::int8 AS constrid, o.confrelid::int8 AS ptabid,
    (SELECT u.oid::int8 FROM pg_constraint u WHERE u.conindid = o.conindid AND u.conrelid = o.confrelid AND u.contype IN ('p', 'u')) AS "primary",
    (CASE o.confdeltype WHEN 'c' THEN 'C' WHEN 'n' THEN 'N' ELSE 'R' END)::char(1) AS delrule
  FROM pg_constraint o WHERE o.contype = 'f' AND informix.shown(o.connamespace);

CREATE VIEW informix.syschecks AS
  SELECT o.oid::int8 AS constrid, 'T'::char(1) AS type, 0::smallint AS seqno,
    regexp_replace(pg_get_constraintdef(o.oid), '^CHECK \((.*)\)$', '\1')::varchar AS checktext
  FROM pg_constraint o WHERE o.contype = 'c' AND o.conrelid <> 0 AND informix.shown(o.connamespace);

-- Triggers; event I insert, U update, D delete. The body: its header (datakey D) is the whole definition.
CREATE VIEW informix.systriggers AS
  SELECT t.oid::int8 AS trigid, t.tgname::varchar AS trigname, n.nspname::varchar AS owner, t.tgrelid::int8 AS tabid,
    (CASE WHEN t.tgtype & 4 = 4 THEN 'I' WHEN t.tgtype & 8 = 8 THEN 'D' ELSE 'U' END)::char(1) AS event
  FROM pg_trigger t JOIN pg_class c ON c.oid = t.tgrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE NOT t.tgisinternal AND informix.shown(n.oid);

CREATE VIEW informix.systrigbody AS
  SELECT t.oid::int8 AS trigid, 'D'::char(1) AS datakey, 0::smallint AS seqno, pg_get_triggerdef(t.oid)::varchar AS data
  FROM pg_trigger t JOIN pg_class c ON c.oid = t.tgrelid WHERE NOT t.tgisinternal AND informix.shown(c.relnamespace);

-- Table privileges a grantor gave a grantee (public: all users); tabauth a position a privilege, s select, u update,
-- * on some columns only, i insert, d delete, x index, a alter, r references, n under: upper case when grantable, -
-- when not held. The owner's own privileges are left out; PostgreSQL grants no index, alter or under privilege.
CREATE FUNCTION informix.tabauth(text[], boolean[]) RETURNS varchar LANGUAGE sql IMMUTABLE
  AS 'SELECT string_agg(coalesce((SELECT CASE WHEN bool_or(g) THEN upper(k.code) WHEN count(*) > 0 THEN k.code END
      FROM unnest($1, $2) a(privilege, g) WHERE a.privilege = k.privilege), ''-''), '''' ORDER BY k.i)
    FROM unnest(''{s,u,*,i,d,x,a,r,n}''::text[], ''{SELECT,UPDATE,"",INSERT,DELETE,"","",REFERENCES,""}''::text[]) WITH ORDINALITY k(code, privilege, i)';
CREATE VIEW informix.systabauth AS
  SELECT pg_get_userbyid(a.grantor)::varchar AS grantor,
    (CASE WHEN a.grantee = 0 THEN 'public' ELSE pg_get_userbyid(a.grantee) END)::varchar AS grantee, c.oid::int8 AS tabid,
    informix.tabauth(array_agg(a.privilege_type), array_agg(a.is_grantable)) AS tabauth
  FROM pg_class c CROSS JOIN LATERAL aclexplode(c.relacl) a
  WHERE c.relkind IN ('r', 'p', 'v') AND a.grantee <> c.relowner AND informix.shown(c.relnamespace)
  GROUP BY a.grantor, a.grantee, c.oid;

-- Routines: isproc t a procedure, f a function; langid 2 SPL (PostgreSQL's sql and plpgsql), 1 C, 3 Java.
CREATE VIEW informix.sysprocedures AS
  SELECT p.proname::varchar AS procname, n.nspname::varchar AS owner, p.oid::int8 AS procid,
    (CASE p.prokind WHEN 'p' THEN 't' ELSE 'f' END)::char(1) AS isproc, p.pronargs AS numargs, ('SQL' || p.oid)::varchar AS specificname,
    (CASE WHEN l.lanname IN ('sql', 'plpgsql') THEN 2 WHEN l.lanname = 'java' THEN 3 ELSE 1 END)::smallint AS langid,
    (CASE WHEN p.proretset THEN 't' ELSE 'f' END)::char(1) AS iterator
  FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace JOIN pg_language l ON l.oid = p.prolang
  WHERE p.prokind IN ('f', 'p') AND informix.shown(n.oid) AND n.nspname <> 'informix';

CREATE VIEW informix.sysprocbody AS
  SELECT p.oid::int8 AS procid, 'T'::char(1) AS datakey, 0::smallint AS seqno, pg_get_functiondef(p.oid)::varchar AS data
  FROM pg_proc p WHERE p.prokind IN ('f', 'p') AND informix.shown(p.pronamespace);

-- Parameters; paramattr 1 IN, 2 INOUT, 3 a returned column (of a function returning rows), 4 OUT, 5 the return
-- value (paramid 0).
CREATE VIEW informix.sysproccolumns AS
  SELECT p.oid::int8 AS procid, a.i::smallint AS paramid, coalesce(a.name, '')::varchar AS paramname,
    informix.coltype(t.typname) AS paramtype, (CASE WHEN t.typlen > 0 THEN t.typlen ELSE 0 END) AS paramlen,
    (CASE coalesce(a.mode, 'i') WHEN 'i' THEN 1 WHEN 'v' THEN 1 WHEN 'b' THEN 2 WHEN 'o' THEN (CASE WHEN p.prokind = 'p' THEN 4 ELSE 3 END) ELSE 3 END)::smallint AS paramattr
  FROM pg_proc p CROSS JOIN LATERAL unnest(coalesce(p.proallargtypes, p.proargtypes::oid[]), p.proargmodes, p.proargnames) WITH ORDINALITY a(type, mode, name, i)
    JOIN pg_type t ON t.oid = a.type
  WHERE p.prokind IN ('f', 'p') AND informix.shown(p.pronamespace)
  UNION ALL
  SELECT p.oid::int8, 0::smallint, ''::varchar, informix.coltype(t.typname), (CASE WHEN t.typlen > 0 THEN t.typlen ELSE 0 END), 5::smallint
  FROM pg_proc p JOIN pg_type t ON t.oid = p.prorettype
  WHERE p.prokind = 'f' AND NOT p.proretset AND p.proallargtypes IS NULL AND t.typname <> 'void' AND informix.shown(p.pronamespace);
